/*
 * Connects the base notification badge to a smartphone manager's enable and disable events,
 * subscribing in Awake and unsubscribing in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_SmartphoneNotificationUI : TG_NotificationUI
{

    [SerializeField]
    private TG_SmartPhoneManager _smartPhoneManager;

    protected override void Awake()
    {
        _smartPhoneManager.OnEnableNotification += EnableNotification;
        _smartPhoneManager.OnDisableNotication += DisableNotification;
    }

    protected override void OnDestroy()
    {
        _smartPhoneManager.OnEnableNotification -= EnableNotification;
        _smartPhoneManager.OnDisableNotication -= DisableNotification;
    }
}
