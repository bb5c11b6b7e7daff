/*
 * Serializable data for one main-menu camera move between two objects.
 */
using System;
using UnityEngine;

[Serializable]
public class TG_MainMenuCameraTween
{
    public GameObject origin;
    public GameObject goal;
    public bool horizontalMovement;
    public float ortographicSize;

    public bool flagUsed;
    public string movementDirection;
}
