/*
 * Base behaviour for a social media tab that subclasses extend through virtual hooks. Opening a
 * tab raises a pre-open event, runs the OnOpenApps hook and shows the active marker. Opening an
 * item inside the tab switches its layer, and tab changes are only allowed while it is at LAYER1.
 * Controller selection helpers act only when a joystick is the active input. Game state changes
 * are routed to the endless mode manager or the main game manager, depending on the current scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TG_SocialMediaTabUI : MonoBehaviour
{
    [SerializeField]
    protected GameObject canvas;
    [SerializeField]
    protected Button tabButton;

    [SerializeField]
    protected Image activeButtonImage;

    [SerializeField]
    protected Image newNotificationImage;

    /// <summary>
    /// Called from UpdateFunction with the elapsed time whenever it is set; when null, a tick does
    /// nothing.
    /// </summary>
    protected Action<float> tabContentUpdateFunction;

    public Action<GameObject, TG_GameStateManager.State, Action> OnOpenItemAppsEvent;
    public Action OnBeforeOpenAppsEvent;

    public ScrollRect myScrollRect;

    /// <summary>
    /// Remembered button index that SetLastSelectData restores for joystick input.
    /// </summary>
    protected int indexButtonSelected = 0;

    public GameObject selectedButton;

    /// <summary>
    /// LAYER1 is the tab's top level and LAYER2 is an opened item. CanChangeTab returns true only
    /// at LAYER1.
    /// </summary>
    [SerializeField]
    protected TabState _tabState = TabState.LAYER1;
    public enum TabState
    {
        LAYER1 = 0,
        LAYER2 = 1
    }

    protected TG_ControllerInputManager controllerInputManager;
    protected TG_GameStateManager gameStateManager;

    protected int _newNotificationCounter = 0;

    public int NewNotificationCounter => _newNotificationCounter;

    public virtual void Init()
    {
        controllerInputManager = TG_ControllerInputManager.Instance;
        gameStateManager = TG_GameStateManager.Instance;
    }

    public virtual void UpdateFunction(float elapsedTime)
    {
        if (tabContentUpdateFunction != null)
        {
            tabContentUpdateFunction(elapsedTime);
        }
    }

    /// <summary>
    /// The pre-open event fires before the OnOpenApps hook, which fires before the marker is shown.
    /// This method does not activate the canvas itself, although CloseTab deactivates it.
    /// </summary>
    public void OpenTab()
    {
        OnBeforeOpenAppsEvent?.Invoke();
        OnOpenApps();
        if (activeButtonImage != null)
        {
            activeButtonImage.enabled = true;
        }
    }

    public void OpenItemApps(GameObject openItemGameObject, TG_GameStateManager.State controllerState, TabState tabState, Action onBackAction)
    {
        // The layer is updated before listeners are notified, so they already see the new state.
        OnOpenItemApps(tabState);
        OnOpenItemAppsEvent?.Invoke(openItemGameObject, controllerState, onBackAction);
    }

    public void CloseTab()
    {
        canvas.SetActive(false);
        if (activeButtonImage != null)
        {
            activeButtonImage.enabled = false;
        }
    }

    protected virtual void OnOpenApps()
    {
    }

    protected virtual void OnOpenItemApps(TabState tabState)
    {
        // Clears the current UI selection before the tab enters the new layer.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        _tabState = tabState;
    }


    protected virtual void SetNavigation()
    {
    }

    /// <summary>
    /// Selects index 0, but only for joystick input; with any other input nothing is selected.
    /// </summary>
    protected virtual void SetSelectFirstData()
    {
        if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            OnChangedControllerSelectButton(0);
        }
    }

    protected virtual void SetLastSelectData()
    {
        if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            OnChangedControllerSelectButton(indexButtonSelected);
        }
    }

    protected virtual void OnChangedControllerSelectButton(int index)
    {
    }

    public virtual void ButtonInput(bool isUp = false)
    {
    }

    protected virtual void FindSelectableObject()
    {
    }

    public virtual void SelectLastSelected()
    {
    }

    /// <summary>
    /// The base version always reports no new content and hides the badge. Subclasses override this
    /// to report real notifications.
    /// </summary>
    public virtual bool CheckNotification()
    {
        bool result = false;

        SetNotification(result);

        return result;
    }

    protected void SetNotification(bool result)
    {
        if (newNotificationImage != null)
        {
            newNotificationImage.enabled = result;
        }
    }

    public bool CanChangeTab()
    {
        return (_tabState == TabState.LAYER1);
    }

    public void ChangeGameState(GameState state)
    {
        // The scene name picks which manager receives the state. If that manager's instance is
        // missing, the call is skipped.
        if (TG_Static.currentScene == "EndlessModeScene")
        {
            if (TG_EndlessModeManager.Instance)
            {
                TG_EndlessModeManager.Instance.ChangeInGameState(state);
            }
        }
        else
        {
            if (TG_GameManager.Instance)
            {
                TG_GameManager.Instance.ChangeGameState(state);
            }
        }
    }
}
