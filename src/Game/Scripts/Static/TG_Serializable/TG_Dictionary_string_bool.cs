/*
 * Closes the generic SerializableDictionary over string keys and bool values, adding no members.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_bool : SerializableDictionary<string, bool>
{
}
