/*
 * Closes the generic SerializableDictionary over int keys and TG_DayUnlockedSaveData values,
 * adding no members.
 */
using System;

[System.Serializable]
public class TG_Dictionary_int_TG_DayUnlockedSaveData : SerializableDictionary<int, TG_DayUnlockedSaveData>
{
}
