/*
 * Groups main menu buttons; RefreshIndexButton renumbers each button's menuIdx to its current list
 * position, giving 0, 1, 2 and so on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_MainMenuButtonPanel : MonoBehaviour
{
    public Image backgroundCoverPanel;
    public List<TG_MainMenuButton> buttonList;
    public GameObject buttonsPanelGroup;

    public void RefreshIndexButton()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].menuIdx = i;
        }
    }
}
