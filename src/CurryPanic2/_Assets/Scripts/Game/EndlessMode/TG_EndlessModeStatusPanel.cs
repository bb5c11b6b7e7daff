/*
 * Shows and hides the endless-mode status panel and its timer, order-status and time-added
 * children together. SetActiveUI toggles only the root object and leaves each child's own state
 * unchanged.
 */
using UnityEngine;

public class TG_EndlessModeStatusPanel : MonoBehaviour
{
    public GameObject timerPanel;
    public GameObject statusOrderPanel;
    public GameObject timeAddedNotificationPanel;

    public void HideObjects()
    {
        gameObject.SetActive(false);
        timerPanel.SetActive(false);
        statusOrderPanel.SetActive(false);
        timeAddedNotificationPanel.SetActive(false);
    }

    public void ShowObjects()
    {
        gameObject.SetActive(true);
        timerPanel.SetActive(true);
        statusOrderPanel.SetActive(true);
        timeAddedNotificationPanel.SetActive(true);
    }

    /// <summary>
    /// Unlike Hide/ShowObjects, this leaves the children's active state as it is.
    /// </summary>
    public void SetActiveUI(bool setActive)
    {
        gameObject.SetActive(setActive);
    }
}
