/*
 * Serializable holder of news term strings kept for saving.
 */
using jalrora.platform;
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TG_NewspaperSaveData
{
    [SerializeField]
    public List<string> newsTermList = new List<string>();
}
