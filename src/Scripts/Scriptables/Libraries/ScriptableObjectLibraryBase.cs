using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A data asset listing other data assets of one type.
/// </summary>
public abstract class ScriptableObjectLibraryBase<T> : ScriptableObject
{
    [SerializeField]
    private List<T> dataList = new List<T>();

    public List<T> DataList { get { return dataList; } }
}
