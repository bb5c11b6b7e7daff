/*
 * Closes the generic SerializableDictionary over string keys and TG_SpecificChapterProfileData
 * values, adding nothing.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_TG_SpecificChapterProfileData : SerializableDictionary<string, TG_SpecificChapterProfileData>
{
}
