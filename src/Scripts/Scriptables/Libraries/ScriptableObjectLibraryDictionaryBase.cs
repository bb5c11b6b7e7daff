using System.Collections.Generic;

/// <summary>
/// A library whose data is also found by key; the derived library says how each item is keyed.
/// </summary>
public abstract class ScriptableObjectLibraryDictionaryBase<TKey, TValue> : ScriptableObjectLibraryBase<TValue>
{
    private Dictionary<TKey, TValue> dataDictionary;

    public TValue GetData(TKey key)
    {
        if (dataDictionary == null)
        {
            dataDictionary = new Dictionary<TKey, TValue>();
            for (int i = 0; i < DataList.Count; i++)
            {
                AddDataDictionary(dataDictionary, DataList[i]);
            }
        }
        dataDictionary.TryGetValue(key, out TValue data);
        return data;
    }

    protected abstract void AddDataDictionary(Dictionary<TKey, TValue> dic, TValue data);
}
