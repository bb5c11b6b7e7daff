/*
 * Forwards a left click on this UI object to the active Fungus say dialog as a dialog click; other
 * buttons, or no active dialog, are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TG_DialogueInput : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        Fungus.SayDialog activeDialog = Fungus.SayDialog.ActiveSayDialog;
        if (activeDialog)
        {
            activeDialog.GetComponent<Fungus.DialogInput>().SetDialogClickedFlag();
        }
    }
}
