/*
 * Closes the generic SerializableDictionary over string keys and TG_GallerySaveData values, adding
 * nothing.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_TG_GallerySaveData : SerializableDictionary<string, TG_GallerySaveData>
{
}
