/*
 * Concrete serializable dictionary mapping string keys to TG_AffectionData values.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_TG_AffectionData : SerializableDictionary<string, TG_AffectionData>
{
}
