/*
 * Closes the generic SerializableDictionary over string keys and TG_BrewSaveData values, adding no
 * members.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_TG_BrewData : SerializableDictionary<string, TG_BrewSaveData>
{
}
