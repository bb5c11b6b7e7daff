/*
 * Sets the text, moves the panel to the target's world position and shows it. A null or empty text
 * hides the panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tooltip shown beside the button under the pointer.
/// </summary>
public class TG_ToolTipManager : TG_GenericSingelton<TG_ToolTipManager>
{
    [SerializeField] private GameObject toolTipPanel;
    [SerializeField] private Text toolTipText;

    public void ShowToolTip(string text, Transform target)
    {
        toolTipText.text = text;
        toolTipPanel.transform.position = target.position;
        toolTipPanel.SetActive(!string.IsNullOrEmpty(text));
    }

    public void HideToolTip()
    {
        toolTipPanel.SetActive(false);
    }
}
