using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This structure is used to store data for the appearing characters of the day
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "DailyCharacterData", menuName = "Scriptable Objects/Day Data/New Daily Character Data",order = 4)]
public class TG_ScriptableDailyCharacterData : ScriptableObject
{
    public List<TG_ScriptableCharacterData> charactersAppearing;

}
