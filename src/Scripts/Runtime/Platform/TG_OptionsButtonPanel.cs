/*
 * Keeps each option button's arrayIdx equal to its position in buttonList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_OptionsButtonPanel : MonoBehaviour
{
    public List<TG_OptionButtonContent> buttonList;
    public GameObject buttonsPanelGroup;
    public Image optionArrowLine;
    /// <summary>
    /// Index 0 is the first list entry; buttons not in the list keep whatever index they had.
    /// </summary>
    public void RefreshIndexButton()
    {
        for (var i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].arrayIdx = i;
        }
    }
}
