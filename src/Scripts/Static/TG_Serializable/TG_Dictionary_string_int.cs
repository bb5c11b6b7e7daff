/*
 * Concrete serializable dictionary mapping string keys to int values.
 */
using System;

[System.Serializable]
public class TG_Dictionary_string_int : SerializableDictionary<string, int>
{
}
