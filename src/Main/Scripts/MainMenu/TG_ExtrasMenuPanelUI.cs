/*
 * Runs the extras submenu's list of buttons. Init starts the comic and gallery managers, numbers
 * each button by its array position and sets the achievements label's localization term. ButtonUp
 * and ButtonDown move a hover cursor through extrasButton, wrapping at both ends. Both record the
 * new position in indexLastExtrasHover, which SelectLastHover uses to restore the hover. GetButton
 * maps ExtraButton values straight to array positions, so the array order must match the enum.
 */
using System;
using I2.Loc;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class TG_ExtrasMenuPanelUI : MonoBehaviour
{
    public TG_ComicMenuManager comicMenuManager;
    public TG_GalleryManager galleryManager;
    public TG_AchievementMenuManager achievementMenuManager;
    public RectTransform extrasPanelRect;

    public CanvasGroup extrasContent;
    public CanvasGroup lineExtras;

    public TG_MainMenuButton[] extrasButton;

    /// <summary>
    /// Holds the last position set by ButtonUp or ButtonDown, or reset to 0 by InitOptionArrow, so
    /// SelectLastHover can hover it again after the arrows are cleared.
    /// </summary>
    private int indexLastExtrasHover;
    public void Init()
    {
        comicMenuManager.InitStart();
        galleryManager.InitStart();
        
        // Sets menuIdx on each button to its array position.
        RefreshIndexButton();
        ChangeAchievementTextForPS4();
    }

    public void RefreshIndexButton()
    {
        for (int i = 0; i < extrasButton.Length; i++)
        {
            extrasButton[i].menuIdx = i;
        }
    }

    public TG_MainMenuButton GetButton(ExtraButton extraButton)
    {
        // Casts the enum value to an array index, so ACIEVEMENTS reads extrasButton[1] and
        // GALLERY_DLC reads extrasButton[3].
        return extrasButton[(int) extraButton];
    }

    public void RemoveButton(ExtraButton extraButton)
    {
        int index = (int) extraButton;
        // An index at or past the array's end leaves the array unchanged.
        if (index < extrasButton.Length)
        {
            extrasButton[index].gameObject.SetActive(false);
            // With four buttons and BACK (index 2) removed, positions 0 and 1 are copied as they
            // are and position 3 moves to 2, leaving three entries.
            TG_MainMenuButton[] newArray = new TG_MainMenuButton[extrasButton.Length - 1];
            // Copy elements before the element to be removed
            Array.Copy(extrasButton, 0, newArray, 0, index);

            // Copy elements after the element to be removed
            Array.Copy(extrasButton, index + 1, newArray, index, extrasButton.Length - index - 1);

            extrasButton = newArray;
        }
    }

    public void InitOptionArrow()
    {
        ClearExtrasArrow();
        // Only joystick input gets a default hover on the gallery button; with other input every
        // arrow stays cleared.
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            indexLastExtrasHover = 0;
            GetButton(ExtraButton.GALLERY).MouseHover();
        }
    }

    public void ClearExtrasArrow()
    {
        for (int i = 0; i < extrasButton.Length; i++)
        {
            extrasButton[i].MouseUnHover();
        }
    }
    
    public void ButtonDown(int cursorIndex, out int resultCursorIndex)
    {
        int index = cursorIndex;
  
        // The post-increment unhovers the current button, then moves to the next one. With four
        // buttons and cursor 3, the index becomes 4 and wraps to 0.
        extrasButton[index++].MouseUnHover();
        if (index >= extrasButton.Length)
            index = 0;

       
        extrasButton[index].MouseHover();
        resultCursorIndex = indexLastExtrasHover = index;
    }

    public void ButtonUp(int cursorIndex, out int resultCursorIndex)
    {
        int index = cursorIndex;

        // The post-decrement unhovers the current button, then steps back one. Cursor 0 becomes -1
        // and wraps to the last button.
        extrasButton[index--].MouseUnHover();
        if (index < 0)
            index = extrasButton.Length - 1;

       
        extrasButton[index].MouseHover();
        resultCursorIndex = indexLastExtrasHover = index;
    }

    public void InvokeButton(int cursorIndex)
    {
        extrasButton[cursorIndex].button.onClick.Invoke();
    }

    public void SelectLastHover()
    {
        ClearExtrasArrow();
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            extrasButton[indexLastExtrasHover].MouseHover();
    }

    private void ChangeAchievementTextForPS4()
    {
        // Points the achievements button's Localize component at the "generalUI/achievements"
        // term.
        GetButton(ExtraButton.ACIEVEMENTS).textComponentToMove.GetComponent<Localize>().Term = "generalUI/achievements";
        achievementMenuManager.ChangeAchievementTextForPS4();
    }

    public enum ExtraButton
    {
        GALLERY,
        ACIEVEMENTS,
        BACK,
        GALLERY_DLC
    }
}
