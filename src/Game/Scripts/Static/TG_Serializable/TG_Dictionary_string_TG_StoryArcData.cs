/*
 * Closes the generic SerializableDictionary over string keys and TG_StoryArcData values, adding no
 * members.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_TG_StoryArcData : SerializableDictionary<string, TG_StoryArcData>
{
}
