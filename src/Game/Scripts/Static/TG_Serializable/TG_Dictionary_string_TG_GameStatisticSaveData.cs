/*
 * Closes the generic SerializableDictionary over string keys and TG_GameStatisticSaveData values,
 * adding nothing.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_TG_GameStatisticSaveData : SerializableDictionary<string, TG_GameStatisticSaveData>
{
}
