/*
 * Closes the generic SerializableDictionary over string keys and TG_AchievementSaveData values,
 * adding nothing.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_TG_AchievementSaveData : SerializableDictionary<string, TG_AchievementSaveData>
{
}
