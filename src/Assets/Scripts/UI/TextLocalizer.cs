/*
 * Declares an empty Unity PropertyAttribute subclass that carries no data.
 */
using UnityEngine;
using TMPro;

public class ShowOnlyAttribute : PropertyAttribute
{
    public ShowOnlyAttribute()
    {
    }
}
