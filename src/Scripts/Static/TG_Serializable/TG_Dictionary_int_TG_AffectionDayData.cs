/*
 * Concrete serializable dictionary mapping int keys to TG_AffectionDayData values.
 */
using System;

[System.Serializable]
public class TG_Dictionary_int_TG_AffectionDayData : SerializableDictionary<int, TG_AffectionDayData>
{
}
