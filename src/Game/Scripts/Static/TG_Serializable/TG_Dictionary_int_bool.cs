/*
 * Closes the generic SerializableDictionary over int keys and bool values, adding no members.
 */
using System;

[System.Serializable]
public class TG_Dictionary_int_bool : SerializableDictionary<int, bool>
{
}
