using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays notification UI
/// </summary>
public class TG_NotificationUI : MonoBehaviour
{
    [SerializeField]
    private GameObject _imagePanelGameObject;

    /// <summary>
    /// Shows/Hides _notificationNumberText based on assignment in component
    /// </summary>
    [SerializeField]
    private Text _notificationNumberText;

    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Enables notification and sets notification number
    /// </summary>
    public void EnableNotification(string notificationText)
    {
        if (_notificationNumberText)
        {
            _notificationNumberText.text = notificationText;
        }
        SetActiveNotification(true);
    }

    /// <summary>
    /// Disables notification
    /// </summary>
    public void DisableNotification()
    {
        SetActiveNotification(false);
    }

    /// <summary>
    /// Sets the image panel active/inactive
    /// </summary>
    protected void SetActiveNotification(bool setActive)
    {
        _imagePanelGameObject.SetActive(setActive);
    }
}
