// Stand-in for the UDateTime snippet: a DateTime that JsonUtility can store, kept as an ISO 8601 string.
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class UDateTime
{
    [SerializeField]
    private string _dateTime;

    public DateTime dateTime => DateTime.TryParse(_dateTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime value) ? value : default;
}
