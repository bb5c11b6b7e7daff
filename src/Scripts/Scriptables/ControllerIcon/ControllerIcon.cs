using System;
using UnityEngine;

/// <summary>
/// The button pictures of one kind of controller, one for each TG_ControllerInputIcon.Buttontype, in its order.
/// </summary>
[Serializable]
public class ControllerIcon
{
    [SerializeField] private Sprite[] iconButtons = new Sprite[0];

    public Sprite GetIconButton(TG_ControllerInputIcon.Buttontype buttonType)
    {
        int index = (int)buttonType;
        return index < iconButtons.Length ? iconButtons[index] : null;
    }
}
