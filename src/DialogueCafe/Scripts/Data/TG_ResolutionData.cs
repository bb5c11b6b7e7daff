/*
 * Plain serializable pair of width and height integers, with no checks on their values.
 */
using UnityEngine;

[System.Serializable]
public class TG_ResolutionData
{
    public int width;
    public int height;
}
