/*
 * Switches the game between gamepad and keyboard/mouse control, and routes gamepad presses to
 * whichever menu, phone or brewing manager matches the current game state. Awake builds the
 * InControl action set. OnEnable hooks InControl's device events, picks the starting mode from the
 * active device and sets the flag that gates Update and OnGUI. OnGUI watches for the other kind of
 * input and flips the mode through CurrentTypeControllerState into OnControllerChanged, which
 * locks or frees the cursor and restores or clears UI focus for the current state. Update polls
 * the action set in gamepad mode and hands off to the keyboard hotkey manager otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

using InControl;
using UnityEngine.SceneManagement;

/// <summary>
/// Allows one component per GameObject. The class derives from TG_GenericSingelton, and its own
/// Awake calls the base Awake right after InputUtils.AwalkTouch.
/// </summary>
[DisallowMultipleComponent]
public class TG_ControllerInputManager : TG_GenericSingelton<TG_ControllerInputManager>
{
    public InControlInputModule inControlInputModule = null;
    /// <summary>
    /// InControl action set with default bindings, built in InitController from Awake.
    /// HandlerControllerPress polls it every frame in gamepad mode, OnEnable reads it for the
    /// starting icon, and OnDisable destroys it. OnEnable dereferences it, so it relies on Unity
    /// running Awake before OnEnable on the same component.
    /// </summary>
    public JoystickPlayerActions playerActions = null;

    /// <summary>
    /// Gets the per-frame update in place of HandlerControllerPress whenever the mode is anything
    /// other than JOYSTICK.
    /// </summary>
    [SerializeField]
    public TG_KeyboardHotkeyManager keyboardHotkeyManager = null;

    /// <summary>
    /// Holds currentState, which every button handler and both focus methods branch on.
    /// InitController forces it to TWEENING. In that state the B handler does nothing and
    /// IsControllerCanReceiveInput returns false.
    /// </summary>
    [SerializeField]
    public TG_GameStateManager gameStateManager;

    /// <summary>
    /// Fallback cursor pair. SetCurrentCursorImage puts these in place of null arguments, and
    /// ResetCursorImage restores them.
    /// </summary>
    [Header("Cursor")]
    [SerializeField]
    private Texture2D cursorDefault;
    [SerializeField]
    private Texture2D cursorClick;

    /// <summary>
    /// Cursor pair in use now. UpdateCurrentCursorImage swaps between these two on left-button down
    /// and up, so a pair set by a caller persists across clicks until it is replaced.
    /// </summary>
    private Texture2D currentNormalCursor = null;
    private Texture2D currentClickCursor = null;

    /// <summary>
    /// False from Awake until the end of OnEnable. Until then Update and OnGUI skip all polling, so
    /// nothing runs before the device handlers are registered and the starting mode is chosen.
    /// </summary>
    public bool initialized = false;
        
    /// <summary>
    /// Latch for one axis. It is set on the frame a direction first passes its threshold, so the
    /// single-press handler fires once. It is cleared only when no direction on that axis is above
    /// threshold. While it is set, only the hold handlers can fire, and only on InControl repeat
    /// frames.
    /// </summary>
    bool horiButtonPressed;
    bool vertButtonPressed;

    /// <summary>
    /// Signature for listeners told about a mode or device change. They receive the InControl
    /// device style, not the ControllerType.
    /// </summary>
    public delegate void InputChanged(InputDeviceStyle controllers);
    public bool isLoadingGame = false;
    /// <summary>
    /// A plain delegate field, not an event, so assigning to it replaces every listener.
    /// OnControllerChanged invokes it after the mode and icon are updated, and DisableInput sets it
    /// to null.
    /// </summary>
    public InputChanged InputChangedFunction;

    /// <summary>
    /// Only two distinct values exist, because MOUSE and KEYMOUSE alias KEYBOARD. Every branch here
    /// tests for JOYSTICK and treats anything else as keyboard/mouse. The field is serialized, so
    /// InitController's first CheckActiveController sees the Inspector value.
    /// </summary>
    [SerializeField]
    ControllerType currentTypeController = ControllerType.KEYBOARD;

    /// <summary>
    /// ChangeTypeControllerIcon is called on it from every OnControllerChanged, and once from
    /// OnEnable when the game starts in gamepad mode.
    /// </summary>
    public TG_ControllerInputIcon controllerInputIcon;

    /// <summary>
    /// Never reassigned, so every Cursor.SetCursor call uses hotspot (0, 0), the top-left pixel of
    /// the texture.
    /// </summary>
    Vector2 cursorHotspotPos = Vector2.zero;
    /// <summary>
    /// Handle of the vibration coroutine, kept so that a new VibrateJoystick call can stop it. It
    /// is not cleared when the coroutine ends on its own, so the next call still stops it and calls
    /// StopVibration again.
    /// </summary>
    Coroutine vibrateCorutine = null;
    /// <summary>
    /// The anonymous delegates are stored in fields because OnDisable must remove the exact
    /// instances OnEnable added. A new delegate with the same body would not match, and the old
    /// handler would stay subscribed to InControl's static events.
    /// </summary>
    System.Action<InputDevice> detachedVibrationHandler = null;
    System.Action<InputDevice> activeDeviceChangedHandler = null;
    System.Action<InputDevice> deviceAttachedHandler = null;
    System.Action<InputDevice> deviceDetachedHandler = null;
    /// <summary>
    /// Installs a cursor pair, with null arguments falling back to the serialized defaults, and
    /// shows the normal texture at once. The follow-up UpdateCurrentCursorImage call then shows the
    /// click texture if the left button went down this frame, so a swap made mid-click still
    /// matches the pressed state.
    /// </summary>
    public void SetCurrentCursorImage(Texture2D normalCursor, Texture2D clickCursor)
    {
        currentNormalCursor = normalCursor ?? cursorDefault;
        currentClickCursor = clickCursor ?? cursorClick;
        Cursor.SetCursor(currentNormalCursor, cursorHotspotPos, CursorMode.Auto);

        UpdateCurrentCursorImage();
    }
    /// <summary>
    /// Restores the serialized default pair through the same path, including the pressed-button
    /// check.
    /// </summary>
    public void ResetCursorImage()
    {
        SetCurrentCursorImage(cursorDefault, cursorClick);
    }

    /// <summary>
    /// Swaps textures only on edges: left-button down shows the click texture, and left-button up
    /// shows the normal one. While the button is held with no edge, nothing changes.
    /// CheckActiveController calls this only in keyboard/mouse mode, so gamepad mode keeps
    /// whichever texture was set last.
    /// </summary>
    void UpdateCurrentCursorImage()
    {
        if (InputUtils.GetMouseButtonDown(InputUtils.MouseButton.Left))
        {
            Cursor.SetCursor(currentClickCursor, cursorHotspotPos, CursorMode.Auto);
        }

        if (InputUtils.GetMouseButtonUp(InputUtils.MouseButton.Left))
        {
            Cursor.SetCursor(currentNormalCursor, cursorHotspotPos, CursorMode.Auto);
        }
    }

    /// <summary>
    /// Mode changes detected in CheckActiveController go through this setter. The setter does not
    /// compare with the old value. It always runs OnControllerChanged with InControl's current
    /// active device, which reapplies cursor lock and focus handling, updates the icon and notifies
    /// InputChangedFunction.
    /// </summary>
    public ControllerType CurrentTypeControllerState {
        get { return currentTypeController; }
        set {
            currentTypeController = value;
            OnControllerChanged(currentTypeController, InControl.InputManager.ActiveDevice);
        }
    }

    /// <summary>
    /// Runs after Awake, so playerActions already exists. It builds four InControl handlers,
    /// subscribes them, chooses the starting mode from the active device class and then raises
    /// initialized. The starting mode is applied through the Set...Mode methods directly, not
    /// through OnControllerChanged, so InputChangedFunction is not invoked here.
    /// </summary>
    private void OnEnable()
    {
        // Stops rumble on a controller that is being detached. Devices of any other class are
        // ignored.
        detachedVibrationHandler = delegate (InputDevice inputDevice)
        {
            if (inputDevice.DeviceClass == InputDeviceClass.Controller)
            {
                inputDevice.StopVibration();
            }
        };

        // Keeps the current mode but reruns OnControllerChanged with the newly active device, so
        // the icon and listeners get that device's style. In gamepad mode this also reruns the
        // cursor lock and the focus restore.
        activeDeviceChangedHandler = delegate (InputDevice inputDevice)
        {
            OnControllerChanged(currentTypeController, inputDevice);
        };

        // When a device is plugged in, the mode is chosen from that device's class alone. A
        // controller forces JOYSTICK even while the player is on the keyboard, and any other class
        // forces KEYBOARD. The style comes from the attached device, not from the active one.
        deviceAttachedHandler = delegate (InputDevice inputDevevice) {

            if (inputDevevice.DeviceClass == InputDeviceClass.Controller)
            {
                currentTypeController = ControllerType.JOYSTICK;
            }
            else
            {
                currentTypeController = ControllerType.KEYBOARD;
            }

            OnControllerChanged(currentTypeController, inputDevevice);

        }; //detect any device that gets resistered into InControl

        // Fires after detachedVibrationHandler, because both are on OnDeviceDetached and multicast
        // delegates run in subscription order. The mode follows whichever device InControl reports
        // as active after the removal. The detached device itself is not consulted.
        deviceDetachedHandler = delegate (InputDevice inputDevice)
        {
            if (InputManager.ActiveDevice.DeviceClass == InputDeviceClass.Controller)
            {
                currentTypeController = ControllerType.JOYSTICK;
            }
            else
            {
                currentTypeController = ControllerType.KEYBOARD;
            }

            OnControllerChanged(currentTypeController, InputManager.ActiveDevice);
        };

        // OnDeviceDetached gets two handlers: the vibration stop first, then the mode choice. Keep
        // that order if these subscriptions are edited.
        InputManager.OnDeviceDetached += detachedVibrationHandler;
        InputManager.OnActiveDeviceChanged += activeDeviceChangedHandler;
        InputManager.OnDeviceAttached += deviceAttachedHandler;
        InputManager.OnDeviceDetached += deviceDetachedHandler;

        // The starting mode comes from the active device's class: Controller means gamepad mode,
        // and every other class means keyboard/mouse.
        if (InputManager.ActiveDevice.DeviceClass == InputDeviceClass.Controller)
        {
            SetToJoyStickJoystickMode();
            // SetToJoyStickJoystickMode does not touch the icon, so it is set here from
            // playerActions' active device. The keyboard branch leaves the icon as it was.
            controllerInputIcon.ChangeTypeControllerIcon(currentTypeController, playerActions.ActiveDevice.DeviceStyle);
        }
        else
        {
            SetControllerToKeyboardMode();
        }

        initialized = true;    
    }

    /// <summary>
    /// Central mode-change path, used by the property setter and three of the InControl handlers.
    /// It applies the mode (cursor state plus focus restore or clear), then refreshes the icon,
    /// then notifies listeners, in that order, so listeners see the new cursor and focus state.
    /// Both branches reset currentTypeController, so it ends equal to controllerType.
    /// </summary>
    void OnControllerChanged(ControllerType controllerType, InputDevice inputDevice)
    {
        if (controllerType == ControllerType.JOYSTICK)
        {
            SetToJoyStickJoystickMode();
        }
        else
        {
            SetControllerToKeyboardMode();
        }

        // The style comes from the device passed in. For the property setter, that device is
        // InputManager.ActiveDevice.
        controllerInputIcon.ChangeTypeControllerIcon(controllerType, inputDevice.DeviceStyle);

        // The delegate is null when nobody has assigned a listener, or after DisableInput.
        if (InputChangedFunction != null)
        {
            InputChangedFunction.Invoke(inputDevice.DeviceStyle);
        }
    }


    /// <summary>
    /// Removes the same delegate instances that OnEnable added, then destroys the InControl action
    /// set.
    /// </summary>
    private void OnDisable()
    {
        InputManager.OnDeviceDetached -= detachedVibrationHandler;
        InputManager.OnActiveDeviceChanged -= activeDeviceChangedHandler;
        InputManager.OnDeviceAttached -= deviceAttachedHandler;
        InputManager.OnDeviceDetached -= deviceDetachedHandler;

        if (playerActions != null)
        {
            playerActions.Destroy();
        }
    }

    /// <summary>
    /// Clears initialized before the inputs are built, so polling stays off until OnEnable
    /// completes. The CheckActiveController call inside InitController runs before any InControl
    /// handler exists, and it can already flip the mode through CurrentTypeControllerState.
    /// </summary>
    public override void Awake()
    {
        InputUtils.AwalkTouch();
        base.Awake();

        initialized = false;
        InitController();
    }

    /// <summary>
    /// Detects a switch in the kind of input and flips the mode through the property setter. In
    /// gamepad mode it looks only for keyboard/mouse activity. In keyboard mode it first updates
    /// the click cursor and then looks for controller activity. Each mode listens only for the
    /// other. It is called from OnGUI, which Unity can invoke several times per frame (once per GUI
    /// event), and once from InitController.
    /// </summary>
    void CheckActiveController()
    {
        if (currentTypeController == ControllerType.JOYSTICK)
        {
            // Only keyboard or mouse activity can leave gamepad mode.
            if (ListenKeyboard())
            {
                CurrentTypeControllerState = ControllerType.KEYBOARD;
            }
        }
        else if (currentTypeController == ControllerType.KEYBOARD)
        {
            //set the cursornormal texture for click.
            UpdateCurrentCursorImage();

            // A controller hit while in keyboard mode flips to JOYSTICK. That hides and locks the
            // cursor and restores controller focus for the current state.
            if (ListenControllers())
            {
                CurrentTypeControllerState = ControllerType.JOYSTICK;
            }
        } //keep listening during keyboard state.
    }

    /// <summary>
    /// Reports the style of the device that last gave input to playerActions, as InControl's action
    /// set tracks it.
    /// </summary>
    InputDeviceStyle GetActiveJoystickType()
    {
        return playerActions.LastDeviceStyle;
    }

    /// <summary>
    /// Keyboard/mouse side of a mode switch. It frees and shows the OS cursor, drops any UI
    /// selection, then lets CheckRemovedState clear controller indicators for the current state.
    /// </summary>
    public void HandleActiveMouseKeyboard()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        EventSystem.current.SetSelectedGameObject(null);

        CheckRemovedState();
    }

    /// <summary>
    /// Gamepad side of a mode switch. It puts the cursor in Unity's Locked mode and hides it, then
    /// restores focus for the current state through CheckPluggedInState.
    /// </summary>
    public void HandleActiveController()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        CheckPluggedInState();
    }

    /// <summary>
    /// One-time setup from Awake. It builds the action set with default bindings, forces the game
    /// state to TWEENING, clears both axis latches and the loading flag, installs the default
    /// cursors and runs one mode check. The TWEENING value is written straight to currentState on
    /// the field, not through ChangeGameState.
    /// </summary>
    void InitController()
    {
        playerActions = JoystickPlayerActions.CreateWithDefaultBindings();

        gameStateManager.currentState = TG_GameStateManager.State.TWEENING;

        horiButtonPressed = false;
        vertButtonPressed = false;
        isLoadingGame = false;

        // Runs before CheckActiveController, so the keyboard branch of that check has cursor
        // textures to swap.
        SetCurrentCursorImage(cursorDefault, cursorClick);

        CheckActiveController();
    }

    /// <summary>
    /// Mode detection runs here rather than in Update because ListenKeyboard reads Event.current,
    /// which Unity fills in for each OnGUI call. It is skipped until OnEnable has set initialized.
    /// </summary>
    private void OnGUI()
    {
        if(initialized)
            CheckActiveController();
    }

    /// <summary>
    /// Per-frame input dispatch, also gated by initialized. Unity runs Update before OnGUI within a
    /// frame, so a frame can dispatch in the old mode before OnGUI flips it.
    /// </summary>
    void Update()
    {
        if (initialized)
        {
            ControllerUpdateFunction(Time.deltaTime);
        }
    }

    /// <summary>
    /// Gamepad mode polls the action set. Every other mode value, KEYBOARD and its aliases, goes to
    /// the keyboard hotkey manager.
    /// </summary>
    void ControllerUpdateFunction(float elapsedTime)
    {
        if (currentTypeController == ControllerType.JOYSTICK)
        {
            HandlerControllerPress();
        }
        else
        {
            keyboardHotkeyManager.HandlerKeyboard();
        }
    }

    /// <summary>
    /// Enters gamepad mode. HandleActiveController already calls CheckPluggedInState, and
    /// SetJoyStickInputModule calls it again, so the per-state focus restore runs twice on each
    /// entry. Anything CheckPluggedInState invokes must tolerate being repeated.
    /// </summary>
    void SetToJoyStickJoystickMode()
    {
        currentTypeController = ControllerType.JOYSTICK;
        HandleActiveController();
        SetJoyStickInputModule();
        Debug.Log("switched to Joystick!");
    }

    /// <summary>
    /// Enters keyboard/mouse mode. Unlike the gamepad path, the focus clear runs once here.
    /// </summary>
    void SetControllerToKeyboardMode()
    {
        currentTypeController = ControllerType.KEYBOARD;
        HandleActiveMouseKeyboard();
        Debug.Log("switched to KB/mouse!");
    }

    /// <summary>
    /// Returns true when the current GUI event is a key or mouse event, or when
    /// InputUtils.IsMouseControl reports mouse use. Both tests sit inside the Event.current null
    /// check, so with no current GUI event it returns false even if IsMouseControl would be true.
    /// </summary>
    public bool ListenKeyboard()
    {
        if (Event.current != null)
        {
            if(Event.current.isKey || Event.current.isMouse)
            {
                return true;
            }

            if (InputUtils.IsMouseControl())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Defers entirely to InputUtils.IsNotMouseControl. Unlike ListenKeyboard it needs no GUI
    /// event, so it also works in InitController's early check.
    /// </summary>
    public bool ListenControllers()
    {
        if(InputUtils.IsNotMouseControl())
        {
            return true;
        }

        return false;
    }

    void SetJoyStickInputModule()
    {
        CheckPluggedInState();
    }

    public void ResetInputModule()
    {

    }

    /// <summary>
    /// Restores controller focus for the screen the game state names, by calling into the manager
    /// singleton tied to that state. States with no branch do nothing. For story or endless
    /// targets, any scene whose name is not "EndlessModeScene" goes to TG_GameManager. A new UI
    /// state that needs gamepad focus needs a branch here and a matching one in CheckRemovedState.
    /// </summary>
    public void CheckPluggedInState()
    {
        // In brewing, both scenes make the same two calls on their own manager: the smartphone
        // cursor switch first, then ingredient selection.
        if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.SetSwitchCursorBrew();

                TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.SelectAnyInteractableIngredient();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.SetSwitchCursorBrew();

                TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.SelectAnyInteractableIngredient();
            }
        }
        else if(gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            // Only the MAIN_MENU branch guards the main menu singleton. The other main-menu states
            // dereference Instance directly, so they assume that manager exists.
            if(TG_GenericSingelton<TG_MainMenuManager>.Instance != null)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.ResetMainMenuCursor();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ResetOptionArrow();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.SelectLastHover();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
        {
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ResetOptionCursor();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ResetOptionCursor();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.CALENDAR_LOAD_GAME)
        {
            // Calendar loading is split by the TG_Static scene constants rather than by the
            // endless scene name. In any other scene nothing is selected.
            if(TG_Static.currentScene == TG_Static.SCENE_MAIN_MENU)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.saveMenuManager.SelectLastSelectedCalendar();
            }
            else if (TG_Static.currentScene == TG_Static.SCENE_INGAME)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.saveMenuManager.SelectLastSelectedCalendar();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.POP_UP_CONFIRMATION)
        {
            // POP_UP_CONFIRMATION, ENDLESS_PAUSE_MENU and POP_UP_LOAD all make the same pop-up
            // manager call.
            TG_GenericSingelton<TG_PopUpManager>.Instance.LastSelectButtonPopUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.ENDLESS_PAUSE_MENU)
        {
            TG_GenericSingelton<TG_PopUpManager>.Instance.LastSelectButtonPopUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.POP_UP_LOAD)
        {
            TG_GenericSingelton<TG_PopUpManager>.Instance.LastSelectButtonPopUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
        {
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ResetPauseCursor();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ResetPauseCursor();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK || gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED)
        {
            // The four phone screens share one restore: the smartphone cursor switch, then the
            // resume call, on the story or endless manager depending on the scene.
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.SetSwitchCursorSmartphone();

                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.HandleResumeToSmartPhone();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.SetSwitchCursorSmartphone();

                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.HandleResumeToSmartPhone();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.SELECT_PROFILE)
        {
            TG_GenericSingelton<TG_ProfileUIManager>.Instance.SelectFirstButton();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.INPUT_NAME)
        {
            TG_GenericSingelton<TG_NameKeys>.Instance.InvokeOnSelectPlayerInputField();
        }else if (gameStateManager.currentState == TG_GameStateManager.State.ENDLESS_CHARACTER_SELECT)
        {
            TG_GenericSingelton<TG_EndlessModeManager>.Instance.characterSelectManager.SelectCharacterUI();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.ENDLESS_START_MENU)
        {
            TG_GenericSingelton<TG_EndlessModeManager>.Instance.endlessModeUIManager.SelectFreeModeButton();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.GALLERY)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.SelectCurrentIdxButton();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.ENDLESS_RESULT)
        {
            TG_GenericSingelton<TG_EndlessModeManager>.Instance.endlessModeUIManager.SelectBackToSelectModeButton();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.ACHIEVEMENT)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.achievementMenuManager.SelectFirstButton();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.COMICMENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.SelectCurrentIdxButton();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.SELECT_EPISODE)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.switchEpisodeUI.SelectCurrentButton();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.INVENTORY)
        {
            // Uses the null-conditional operator, so the inventory call is skipped when the
            // instance reference is null. The mouse counterpart in CheckRemovedState does the
            // same.
            TG_GenericSingelton<TG_InventoryManager>.Instance?.InventoryUIManager.SetupUIJoystick();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.MOD_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.modMenuPanel.lastUITabActive.SetLastSelectedButton();
        }
    }

    /// <summary>
    /// Undoes the focus set by CheckPluggedInState when switching to keyboard/mouse. It clears the
    /// UI selection and calls the clear methods of the managers for the current state. States
    /// without their own branch fall to the final else, which clears the EventSystem selection
    /// again. INPUT_NAME calls the same input-field method as the gamepad path, so that field is
    /// selected in both modes.
    /// </summary>
    private void CheckRemovedState()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
        {
            // GetComponent on the current EventSystem's GameObject finds an EventSystem on that
            // object. This clears a selection that HandleActiveMouseKeyboard has already cleared
            // before calling here.
            EventSystem.current.GetComponent<EventSystem>().SetSelectedGameObject(null);
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.CloseAllCursorSwitch();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.CloseAllCursorSwitch();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            if (TG_GenericSingelton<TG_MainMenuManager>.Instance)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.ClearArrows();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ClearOptionArrow();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ClearArrows();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ClearArrows();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.ClearExtrasArrow();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ClearArrows();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ClearArrows();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.INPUT_NAME)
        {
            TG_GenericSingelton<TG_NameKeys>.Instance.InvokeOnSelectPlayerInputField();
        }else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK || gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME ||
            gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED)
        {
            EventSystem.current.SetSelectedGameObject(null);
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.CloseAllCursorSwitch();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.CloseAllCursorSwitch();
            }
        }
        else if(gameStateManager.currentState == TG_GameStateManager.State.INVENTORY)
        {
            TG_GenericSingelton<TG_InventoryManager>.Instance?.InventoryUIManager.SetupUIMouseKeyboard();
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Polls the action set once per frame. Directions use analog thresholds with a latch per axis,
    /// so a held stick gives one press followed by InControl repeat ticks. Every other control uses
    /// WasPressed, so it fires once per press. Handlers run in a fixed order and each reads
    /// currentState afresh. If an earlier handler changes the state, a later press in the same
    /// frame is dispatched against the new state.
    /// </summary>
    void HandlerControllerPress()
    {
        // Vertical uses 0.5, and Up is tested before Down, so when both read at least 0.5 only Up
        // acts. Example: Up held at 0.7 for several frames gives UpButtonPressed on the first
        // frame, then UpHoldButtonPressed only on frames where Up.WasRepeated is true. Dropping
        // below 0.5 clears the latch.
        if (playerActions.Up.RawValue >= 0.5f)
        {
            if (!vertButtonPressed)
            {
                vertButtonPressed = true;
                UpButtonPressed();
            }
            else
            {
                // After the first press, nothing fires on the frames between repeats.
                if (playerActions.Up.WasRepeated)
                {
                    UpHoldButtonPressed();
                }
            }
        }
        else if (playerActions.Down.RawValue >= 0.5f)
        {
            // If the stick goes from Up straight to Down without passing through the dead band,
            // the latch is still set. Down then gives no press, only hold calls on repeat frames.
            if (!vertButtonPressed)
            {
                vertButtonPressed = true;
                DownButtonPressed();
            }
            else
            {
                if (playerActions.Down.WasRepeated)
                {
                    DownHoldButtonPressed();
                }
            }
        }
        else
        {
            vertButtonPressed = false;
        }

        // Horizontal needs 0.9, stricter than the vertical 0.5. For example, a Left reading of 0.7
        // fires nothing and also clears horiButtonPressed through the final else.
        if (playerActions.Left.RawValue >= 0.9f)
        {
            if (!horiButtonPressed)
            {
                horiButtonPressed = true;
                LeftButtonPressed();
            }
            else
            {
                if (playerActions.Left.WasRepeated)
                {
                    LeftHoldButtonPressed();
                }
            }
        }
        else if (playerActions.Right.RawValue >= 0.9f)
        {
            if (!horiButtonPressed)
            {
                horiButtonPressed = true;
                RightButtonPressed();
            }
            else
            {
                if (playerActions.Right.WasRepeated)
                {
                    RightHoldButtonPressed();
                }
            }
        }
        else
        {
            horiButtonPressed = false;
        }
        // Buttons are tested in this order: A, B, Y, X, left trigger, right trigger, left bumper,
        // right bumper, left and right stick clicks, Pause, Select. Several can fire in one frame.
        if (playerActions.AButton.WasPressed)
        {
            AButtonPressed();
        }
        if (playerActions.BButton.WasPressed)
        {
            BButtonPressed();
        }

        if (playerActions.YButton.WasPressed)
        {
            YButtonPressed();
        }

        if (playerActions.XButton.WasPressed)
        {
            XButtonPressed();
        }
        if (playerActions.LTButton.WasPressed)
        {
            LeftTriggerPressed();
        }
        if (playerActions.RTButton.WasPressed)
        {
            RightTriggerPressed();
        }
        if (playerActions.LBButton.WasPressed)
        {
            LeftBumperPressed();
        }
        if (playerActions.RBButton.WasPressed)
        {
            RightBumperPressed();
        }
        if (playerActions.LSButton.WasPressed)
        {
            LeftStickPressed();
        }
        if (playerActions.RSButton.WasPressed)
        {
            RightStickPressed();
        }
        if (playerActions.Pause.WasPressed)
        {
            PauseButtonPressed();
        }
        if (playerActions.Select.WasPressed)
        {
            SelectButtonPressed();
        }
    }

    /// <summary>
    /// Repeat counterpart of UpButtonPressed with the same routing in effect. The four main-menu
    /// states call ButtonUp on the main menu manager, and IN_DIALOGUE is blocked. Option, save/load
    /// and pause menus go to the scene's options UI manager, while the music, drink and social
    /// screens get ButtonInput(true). States without a branch, BREWING among them, do nothing.
    /// </summary>
    private void UpHoldButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.LOAD_GAME)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonUp();
        }
        else if (gameStateManager.currentState != TG_GameStateManager.State.IN_DIALOGUE)
        {
            if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonUp();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonUp();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.SAVE_LOAD_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonUp();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonUp();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonUp();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonUp();
                }
            }
            else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel.ButtonInput(true);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel.ButtonInput(true);
                }
            }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonInput(true);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonInput(true);
                }
            }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.socialMediaScreenPanel.ButtonInput(true);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.socialMediaScreenPanel.ButtonInput(true);
                }
            }
        }

    }

    /// <summary>
    /// Up on the first frame. Routing matches UpHoldButtonPressed. The PHONE_HOME branch is empty,
    /// so Up on the phone home screen does nothing.
    /// </summary>
    private void UpButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.LOAD_GAME)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonUp();
        }else if (gameStateManager.currentState != TG_GameStateManager.State.IN_DIALOGUE)
        {
            if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonUp();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonUp();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.SAVE_LOAD_IN_GAME)
            {
                if (TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonUp();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonUp();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonUp();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonUp();
                }
            }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME)
            {
            }else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonInput(true);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonInput(true);
                }
            }else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel.ButtonInput(true);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel.ButtonInput(true);
                }
            }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.socialMediaScreenPanel.ButtonInput(true);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.socialMediaScreenPanel.ButtonInput(true);
                }
            }
        }
    }

    /// <summary>
    /// Repeat counterpart of DownButtonPressed with the same routing. ButtonInput(false) is the
    /// downward counterpart of Up's ButtonInput(true). The outer guard excludes BREWING as well as
    /// IN_DIALOGUE. That has the same effect as Up's guard, because no inner branch handles
    /// BREWING.
    /// </summary>
    private void DownHoldButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonDown();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonDown();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.LOAD_GAME)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonDown();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonDown();
        }
        else if (gameStateManager.currentState != TG_GameStateManager.State.BREWING && gameStateManager.currentState != TG_GameStateManager.State.IN_DIALOGUE)
        {
            if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonDown();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonDown();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.SAVE_LOAD_IN_GAME)
            {
                if (TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonDown();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonDown();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonDown();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonDown();
                }
            }
            else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC)
            {
                if (TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel.ButtonInput(false);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel.ButtonInput(false);
                }
            }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK)
            {
                if (TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonInput(false);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonInput(false);
                }
            }else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED)
            {
                if (TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.socialMediaScreenPanel.ButtonInput(false);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.socialMediaScreenPanel.ButtonInput(false);
                }
            }
        }
    }

    /// <summary>
    /// Down on the first frame. It mirrors UpButtonPressed, including an empty PHONE_HOME branch,
    /// using ButtonDown and ButtonInput(false).
    /// </summary>
    private void DownButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonDown();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonDown();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.LOAD_GAME)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonDown();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.ButtonDown();
        }
        else if (gameStateManager.currentState != TG_GameStateManager.State.BREWING && gameStateManager.currentState != TG_GameStateManager.State.IN_DIALOGUE)
        {
            if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
            {
                if (TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonDown();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonDown();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.SAVE_LOAD_IN_GAME)
            {
                if (TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonDown();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonDown();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ButtonDown();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.ButtonDown();
                }
            }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME)
            {
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonInput(false);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonInput(false);
                }
            }else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel.ButtonInput(false);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel.ButtonInput(false);
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.socialMediaScreenPanel.ButtonInput(false);
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.socialMediaScreenPanel.ButtonInput(false);
                }
            }
        }
    }

    /// <summary>
    /// A single right press does several things. It invokes the init screen's next-language button
    /// and presses the selected option's plus button. It calls the right or next action on the
    /// phone's drink, music and newspaper screens. It clicks the gallery's enlarged-image right
    /// button and the episode picker's right button. NOTEBOOK returns early, which in this else-if
    /// chain has the same effect as having no branch.
    /// </summary>
    private void RightButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.INIT_SCREEN)
        {
            // onClick.Invoke runs the listeners directly, without checking the button's
            // interactable flag.
            TG_GenericSingelton<TG_InitScreen>.Instance.languageSettingGO.nextLanguageButton.onClick.Invoke();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU || gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
        {
            OptionPlusMinusButtonHandler(true);
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.NOTEBOOK)
        {
            return;
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonRight();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonRight();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING)
        {
            // musicScreenPanel must be a TG_MusicApp here, because the result of the as cast is
            // dereferenced without a check. The same applies to every TG_MusicApp cast below.
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                (TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).NextButtonController();
            }
            else
            {
                (TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).NextButtonController();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.newsPaperScreenPanel.RightButtonClick();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.newsPaperScreenPanel.RightButtonClick();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.GALLERY_BIG_IMAGE)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.biggestImageRightButton.onClick.Invoke();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.SELECT_EPISODE)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.switchEpisodeUI.rightButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Only three right-hold targets repeat: the option plus button, the drink screen's right step
    /// and the enlarged gallery image. Language, music, newspaper and episode steps fire once per
    /// press.
    /// </summary>
    private void RightHoldButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU || gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
        {
            OptionPlusMinusButtonHandler(true);
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonRight();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonRight();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.GALLERY_BIG_IMAGE)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.biggestImageRightButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Left mirror of RightButtonPressed. It uses the previous-language button, the option minus
    /// button, ButtonLeft, PrevButtonController, LeftButtonClick, the gallery's enlarged-image left
    /// button and the episode picker's left button.
    /// </summary>
    private void LeftButtonPressed()
    {
        if(gameStateManager.currentState == TG_GameStateManager.State.INIT_SCREEN)
        {
            TG_GenericSingelton<TG_InitScreen>.Instance.languageSettingGO.previousLanguageButton.onClick.Invoke();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU || gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
        {
            OptionPlusMinusButtonHandler(false);
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.NOTEBOOK)
        {
            return;
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonLeft();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonLeft();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                (TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).PrevButtonController();
            }
            else
            {
                (TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).PrevButtonController();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER)
        {
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.newsPaperScreenPanel.LeftButtonClick();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.newsPaperScreenPanel.LeftButtonClick();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.GALLERY_BIG_IMAGE)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.biggestImageLeftButton.onClick.Invoke();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.SELECT_EPISODE)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.switchEpisodeUI.leftButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Left repeat, mirroring RightHoldButtonPressed for the same three targets.
    /// </summary>
    private void LeftHoldButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU || gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
        {
            OptionPlusMinusButtonHandler(false);
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonLeft();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.ButtonLeft();
            }
        }else if (gameStateManager.currentState == TG_GameStateManager.State.GALLERY_BIG_IMAGE)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.biggestImageLeftButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Presses the plus button (val true) or the minus button (val false) of the option row under
    /// the cursor; the ±0.1 value carries only the sign. The menu is chosen by which singleton
    /// exists, checked in the order main menu, story game, endless mode, not by OPTION_MAIN_MENU
    /// versus OPTION_IN_GAME. Rows without the needed button are skipped.
    /// </summary>
    void OptionPlusMinusButtonHandler(bool val)
    {
        float valPlusMinus = 0.1f;
        if (!val)
        {
            valPlusMinus = -0.1f;
        }

        if (TG_GenericSingelton<TG_MainMenuManager>.Instance)
        {
            int selectedIdx = TG_GenericSingelton<TG_MainMenuManager>.Instance.cursorMenuIdx;
            // cursorMenuIdx is used without a range check, so it must be a valid index into the
            // list. For example, val false gives -0.1, and with cursorMenuIdx 2 it clicks the
            // third row's minus button.
            TG_OptionButtonContent optionButton = TG_GenericSingelton<TG_MainMenuManager>.Instance.optionButtonPanel.buttonList[selectedIdx];

            if (valPlusMinus > 0)
            {
                if (optionButton.plusButton != null)
                optionButton.plusButton.onClick.Invoke();
            }
            else
            {
                if (optionButton.minusButton != null)
                optionButton.minusButton.onClick.Invoke();
            }
        }
        else if (TG_GenericSingelton<TG_GameManager>.Instance)
        {
            // Same lookup on the story game's options UI manager, reached only when no main menu
            // manager instance tests true.
            int selectedIdx = TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.cursorMenuIdx;
            TG_OptionButtonContent optionButton = TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.optionButtonList[selectedIdx];

            if (valPlusMinus > 0)
            {
                if (optionButton.plusButton != null)
                    optionButton.plusButton.onClick.Invoke();
            }
            else
            {
                if (optionButton.minusButton != null)
                    optionButton.minusButton.onClick.Invoke();
            }
        }else if (TG_GenericSingelton<TG_EndlessModeManager>.Instance)
        {
            int selectedIdx = TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.cursorMenuIdx;
            TG_OptionButtonContent optionButton = TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.optionButtonList[selectedIdx];

            if (valPlusMinus > 0)
            {
                if (optionButton.plusButton != null)
                    optionButton.plusButton.onClick.Invoke();
            }
            else
            {
                if (optionButton.minusButton != null)
                    optionButton.minusButton.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// A-button action for option screens. It clicks the button component of the row under the
    /// cursor, using the same singleton priority and index rule as OptionPlusMinusButtonHandler.
    /// </summary>
    void OptionButtonPressHandler()
    {
        if (TG_GenericSingelton<TG_MainMenuManager>.Instance)
        {
            int selectedIdx = TG_GenericSingelton<TG_MainMenuManager>.Instance.cursorMenuIdx;
            TG_OptionButtonContent optionButton = TG_GenericSingelton<TG_MainMenuManager>.Instance.optionButtonPanel.buttonList[selectedIdx];

            if (optionButton.buttonComponent != null)
            {
                // UnityEvent.Invoke calls the listeners directly and ignores
                // Selectable.interactable, so this explicit check is what keeps a disabled row
                // from reacting.
                if (optionButton.buttonComponent.interactable)
                {
                    optionButton.buttonComponent.onClick.Invoke();
                }
            }
        }
        else if (TG_GenericSingelton<TG_GameManager>.Instance)
        {
            int selectedIdx = TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.cursorMenuIdx;
            TG_OptionButtonContent optionButton = TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.optionButtonList[selectedIdx];

            if (optionButton.buttonComponent != null)
            {
                if (optionButton.buttonComponent.interactable)
                {
                    optionButton.buttonComponent.onClick.Invoke();
                }
            }
        }else if (TG_GenericSingelton<TG_EndlessModeManager>.Instance)
        {
            int selectedIdx = TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.cursorMenuIdx;
            TG_OptionButtonContent optionButton = TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.optionButtonList[selectedIdx];

            if (optionButton.buttonComponent != null)
            {
                if (optionButton.buttonComponent.interactable)
                {
                    optionButton.buttonComponent.onClick.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Confirm. The main-menu states invoke the main menu manager's button or the selected option
    /// row. IN_DIALOGUE is blocked. The in-game branches invoke the serve button, the options UI
    /// button, the newspaper button or the profile manager's A handler.
    /// </summary>
    private void AButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.INIT_SCREEN)
        {
            TG_GenericSingelton<TG_InitScreen>.Instance.languageSettingGO.selectLanguageButton.onClick.Invoke();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.INPUT_NAME)
        {
            TG_GenericSingelton<TG_NameKeys>.Instance.InvokeOnSelectPlayerInputField();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            if (TG_GenericSingelton<TG_MainMenuManager>.Instance)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.InvokeButton();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
        {
            OptionButtonPressHandler();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.LOAD_GAME)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.InvokeButton();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.InvokeButton();
        }
        else if (gameStateManager.currentState != TG_GameStateManager.State.IN_DIALOGUE)
        {
            if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
            {
                OptionButtonPressHandler();
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.VIEWING_GLASS)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    // In VIEWING_GLASS, A goes to the brew result panel's current serve button on
                    // the scene's drink manager.
                    TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.brewResultPanelUI.
                    currentButtonServeItButton.InvokeButton();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.brewResultPanelUI.
                    currentButtonServeItButton.InvokeButton();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.SAVE_LOAD_IN_GAME || 
                gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.InvokeButton();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.InvokeButton();
                }
            }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING)
            {
                // Returns at once, so A does nothing on the now-playing music screen.
                return;
            }else if(gameStateManager.currentState == TG_GameStateManager.State.READING_NEWSPAPER)
            {
                // The newspaper branch looks only at TG_GameManager, with no endless-scene
                // alternative. It clicks only when the button is interactable, since
                // onClick.Invoke would ignore that flag.
                Button newSpaperButton = TG_GenericSingelton<TG_GameManager>.Instance.newspaperManager.newspaperObj.newspaperButton;
                if (newSpaperButton.interactable)
                {
                    newSpaperButton.onClick.Invoke();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.SELECT_PROFILE)
            {
                TG_GenericSingelton<TG_ProfileUIManager>.Instance.HandleAButtonCurrentSelectProfileButton();
            }
        }
    }

    /// <summary>
    /// Back or cancel. The main-menu and extras states close menus or press back buttons. The
    /// in-game states back out of the phone, close options or the save menu, reset brewing, trash
    /// the viewed drink, close character select or answer no to pop-ups. IN_DIALOGUE is blocked.
    /// </summary>
    private void BButtonPressed()
    {
        // Nothing in this handler runs while the state is TWEENING, which is the state that
        // InitController and DisableInput set.
        if (gameStateManager.currentState != TG_GameStateManager.State.TWEENING)
        {
            if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.CloseMenu();
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.LOAD_GAME)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.CloseMenu();
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.EXTRAS_MAIN_MENU)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.CloseMenu();
            }else if(gameStateManager.currentState == TG_GameStateManager.State.ACHIEVEMENT)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.achievementMenuManager.backButton.onClick.Invoke();
            }else if(gameStateManager.currentState == TG_GameStateManager.State.GALLERY)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.BackToMainMenu();
            }else if(gameStateManager.currentState == TG_GameStateManager.State.GALLERY_BIG_IMAGE)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.closeBiggestImageButton.onClick.Invoke();
            }else if (gameStateManager.currentState == TG_GameStateManager.State.COMICMENU)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.BackToMainMenu();
            }else if (gameStateManager.currentState == TG_GameStateManager.State.READCOMIC)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.closeBiggestImageButton.onClick.Invoke();
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.SELECT_EPISODE)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.switchEpisodeUI.BackToMainMenu();
            }
            else if (gameStateManager.currentState != TG_GameStateManager.State.IN_DIALOGUE)
            {
                // The seven phone states listed share one back action: the smartphone manager's
                // BackButtonFunctionDelegate.
                if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK || gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME ||
                    gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING
                    || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT
                    || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER)
                {
                    if(TG_Static.currentScene != "EndlessModeScene")
                    {
                        TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.BackButtonFunctionDelegate();
                    }
                    else
                    {
                        TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.BackButtonFunctionDelegate();
                    }
                    
                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME)
                {
                    if(TG_Static.currentScene != "EndlessModeScene")
                    {
                        TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.CloseOptions();
                    }
                    else
                    {
                        TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.CloseOptions();
                    }
                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.SAVE_LOAD_IN_GAME)
                {
                    // SAVE_LOAD_IN_GAME uses TG_GameManager in every scene, unlike the
                    // neighbouring branches that check the endless scene name.
                    TG_GenericSingelton<TG_GameManager>.Instance.saveMenuManager.CloseSaveMenu();
                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
                {
                    if (TG_Static.currentScene != "EndlessModeScene")
                    {
                        // In MENU_IN_GAME, B calls the same PauseGame that the Pause button calls
                        // in that state.
                        TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.PauseGame();
                    }
                    else
                    {
                        TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.PauseGame();
                    }

                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.CHAT_LOG)
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.chatLogManager.chatLogUI.backChatLogButton.onClick.Invoke();

                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
                {

                    if(TG_Static.currentScene != "EndlessModeScene")
                    {
                        // B in BREWING presses the drink manager's reset button.
                        TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.resetBrewingButton.onClick.Invoke();
                    }
                    else
                    {
                        TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.resetBrewingButton.onClick.Invoke();
                    }

                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.VIEWING_GLASS)
                {

                    if(TG_Static.currentScene != "EndlessModeScene")
                    {
                        TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.brewResultPanelUI.currentButtonTrashIt.InvokeButton();
                    }
                    else
                    {
                        TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.brewResultPanelUI.currentButtonTrashIt.InvokeButton();
                    }

                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.ENDLESS_CHARACTER_SELECT)
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.characterSelectManager.CloseCharacterSelectButton.onClick.Invoke();
                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.INPUT_NAME)
                {
                    TG_GenericSingelton<TG_NameKeys>.Instance.ControllerBackToMainMenu();
                }
                else if(gameStateManager.currentState == TG_GameStateManager.State.CALENDAR_LOAD_GAME)
                {
                    // As in CheckPluggedInState, the calendar uses the TG_Static scene constants;
                    // in other scenes B is ignored here.
                    if(TG_Static.currentScene == TG_Static.SCENE_MAIN_MENU)
                    {
                        TG_GenericSingelton<TG_MainMenuManager>.Instance.saveMenuManager.calendarUIManager.backMainMenuButton.onClick.Invoke();
                    }
                    else if (TG_Static.currentScene == TG_Static.SCENE_INGAME)
                    {
                        TG_GenericSingelton<TG_GameManager>.Instance.saveMenuManager.calendarUIManager.backMainMenuButton.onClick.Invoke();
                    }
                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.POP_UP_LOAD)
                {
                    // Both pop-up states answer with the pop-up manager's no button.
                    TG_GenericSingelton<TG_PopUpManager>.Instance.InvokeNoButton();
                }
                else if (gameStateManager.currentState == TG_GameStateManager.State.POP_UP_CONFIRMATION)
                {
                    TG_GenericSingelton<TG_PopUpManager>.Instance.InvokeNoButton();
                }else if(gameStateManager.currentState == TG_GameStateManager.State.SELECT_PROFILE)
                {
                    TG_GenericSingelton<TG_ProfileUIManager>.Instance.HandleBButtonCurrentSelectProfileButton();
                }
            }
        }
    }

    /// <summary>
    /// Public X action. From the main menu it invokes the mod menu button, and in BREWING it opens
    /// the smartphone. In IN_DIALOGUE it opens the smartphone unless a comic panel is active, and
    /// in VIEWING_GLASS it uses the give-item button. On the music screens it calls
    /// PlayPauseCurrentSong. It also drives the profile manager's X handler and the calendar's
    /// continue button.
    /// </summary>
    public void XButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            // From the main menu, X invokes the main menu manager's openModMenuButton.
            TG_GenericSingelton<TG_MainMenuManager>.Instance.openModMenuButton.InvokeButton();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.OpenSmartPhone();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.OpenSmartPhone();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.IN_DIALOGUE)
        {
            // The comic check passes when no comic panel manager exists or its panel is inactive,
            // so the phone opens only when no comic is showing. This branch targets TG_GameManager
            // only.
            if (!TG_GenericSingelton<TG_ComicPanelManager>.Instance || !TG_GenericSingelton<TG_ComicPanelManager>.Instance.comicPanelActive)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.OpenSmartPhone();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.VIEWING_GLASS)
        {
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                // giveItemButton is accessed with the null-conditional operator, so X is ignored
                // in VIEWING_GLASS when that reference is null.
                TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.brewResultPanelUI.giveItemButton?.InvokeButton();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.brewResultPanelUI.giveItemButton?.InvokeButton();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel.PlayPauseCurrentSong();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel.PlayPauseCurrentSong();
            }
        }else if (gameStateManager.currentState == TG_GameStateManager.State.SELECT_PROFILE)
        {
            TG_GenericSingelton<TG_ProfileUIManager>.Instance.HandleXButtonCurrentSelectProfileButton();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.CALENDAR_LOAD_GAME)
        {
            if (TG_Static.currentScene == TG_Static.SCENE_MAIN_MENU)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.saveMenuManager.calendarUIManager.lastPlayedDataUI.continueButton.onClick.Invoke();
            }
            else if (TG_Static.currentScene == TG_Static.SCENE_INGAME)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.saveMenuManager.calendarUIManager.lastPlayedDataUI.continueButton.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Y action. It opens the chat log in dialogue and on phone screens (story scenes only) and
    /// opens profile selection from the main menu. While brewing it opens character select or the
    /// chat log. It invokes latte art on a viewed drink and runs playlist actions on the music
    /// screens.
    /// </summary>
    void YButtonPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.IN_DIALOGUE)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                if (!TG_GenericSingelton<TG_ComicPanelManager>.Instance || !TG_GenericSingelton<TG_ComicPanelManager>.Instance.comicPanelActive)
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.chatLogManager.StartOpenChatLog();
                }
            }
            
        }else if(gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            // When a TG_ExpoBuildManager instance exists, Y does nothing on the main menu.
            // Otherwise it calls OpenSelectProfile with the argument 0.6f.
            if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance == null)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.OpenSelectProfile(0.6f);
            }else
            {
                return;
            }
        } else if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.chatLogManager.StartOpenChatLog();
            }
            else
            {
                // In endless-mode brewing, character select opens only if the button reference
                // tests true and the button is interactable, since onClick.Invoke would fire
                // regardless of interactability.
                if(TG_GenericSingelton<TG_EndlessModeManager>.Instance.characterSelectManager.OpenCharacterSelectButton
                    && TG_GenericSingelton<TG_EndlessModeManager>.Instance.characterSelectManager.OpenCharacterSelectButton.interactable)
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.characterSelectManager.OpenCharacterSelectButton.onClick.Invoke();
                }
            }
        }else if (gameStateManager.currentState == TG_GameStateManager.State.VIEWING_GLASS)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.brewResultPanelUI.
                   latteArtButton.InvokeButton();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.brewResultPanelUI.
                   latteArtButton.InvokeButton();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING)
        {
            // On the now-playing screen, Y calls OpenPlaylist on the music app.
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                (TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).OpenPlaylist();
            }
            else
            {
                (TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).OpenPlaylist();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC)
        {
            // PHONE_MUSIC is handled here, so the broader phone list below never reaches it. On
            // that screen Y switches the playlist UI to add-favourite mode instead of opening the
            // chat log.
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                (TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).musicAppPlaylistUI.ChangeToAddFavSongMode();
            }
            else
            {
                (TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).musicAppPlaylistUI.ChangeToAddFavSongMode();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK || gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME ||
        gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER
        || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT
        || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER_DETAIL)
        {
            // Endless scenes have no call here, so Y on these phone screens does nothing there.
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.chatLogManager.StartOpenChatLog();
            }
        }
    }

    /// <summary>
    /// Public Pause action. The main menu raises the quit pop-up, and INPUT_NAME confirms the name.
    /// Dialogue, brewing, the notebook, the pause menu and the eight listed phone states call
    /// PauseGame on the scene's options UI manager.
    /// </summary>
    public void PauseButtonPressed()
    {

        if (gameStateManager.currentState == TG_GameStateManager.State.MAIN_MENU)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.InitQuitGamePopUp();
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.IN_DIALOGUE)
        {
            // Pause during dialogue is skipped while a comic panel is active, and it targets
            // TG_GameManager only.
            if (!TG_GenericSingelton<TG_ComicPanelManager>.Instance || !TG_GenericSingelton<TG_ComicPanelManager>.Instance.comicPanelActive)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.PauseGame();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.PauseGame();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.PauseGame();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.NOTEBOOK)
        {
            if (TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.PauseGame();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.PauseGame();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.PauseGame();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.PauseGame();
            }
        }
        else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK ||gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME
        || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER
        || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT
        || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER_DETAIL)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.PauseGame();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.optionsUIManager.PauseGame();
            }
        }else if(gameStateManager.currentState == TG_GameStateManager.State.INPUT_NAME)
        {
            TG_GenericSingelton<TG_NameKeys>.Instance.ConfirmName();
        }
    }

    /// <summary>
    /// Select toggles the playlist on the music screen in either scene. In brewing, drink viewing
    /// and the other listed phone states it opens end-run options, but only in the endless scene.
    /// PHONE_MUSIC also appears in the second list, but the first branch always catches it.
    /// </summary>
    private void SelectButtonPressed()
    {
        if(gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                (TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).musicAppPlaylistUI.TogglePlaylistButton();
            }
            else
            {
                (TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp).musicAppPlaylistUI.TogglePlaylistButton();
            }
        }else if (gameStateManager.currentState == TG_GameStateManager.State.BREWING 
            || gameStateManager.currentState == TG_GameStateManager.State.VIEWING_GLASS 
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER_DETAIL)
        {
            if(TG_Static.currentScene == "EndlessModeScene")
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.OpenEndRunOptions();
            }
        }
    }

    /// <summary>
    /// The shoulder buttons move between brewing and the phone. From BREWING both bumpers go to the
    /// smartphone, and from any listed phone state both go back to brewing. In the gallery,
    /// achievements and comic list the right bumper calls ChangePage(true). In READCOMIC it presses
    /// the enlarged image's right button. NOTEBOOK blocks every branch.
    /// </summary>
    private void RightBumperPressed()
    {
        if (gameStateManager.currentState != TG_GameStateManager.State.NOTEBOOK)
        {
            if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.HandleShoulderButtonToSmartphone();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.HandleShoulderButtonToSmartphone();
                }

            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER_DETAIL)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.HandleShoulderButtonToBrew();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.HandleShoulderButtonToBrew();
                }
                    
            }
            else if(gameStateManager.currentState == TG_GameStateManager.State.GALLERY)
            {
                // true here means the forward page; LeftBumperPressed passes false for the same
                // three managers.
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.ChangePage(true);
            }else if(gameStateManager.currentState == TG_GameStateManager.State.ACHIEVEMENT)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.achievementMenuManager.ChangePage(true);
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.COMICMENU)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.ChangePage(true);
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.READCOMIC)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.biggestImageRightButton.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Left mirror of RightBumperPressed, paging with false. It also has an IN_DIALOGUE branch,
    /// absent from the right bumper, that clicks the dialogue manager's auto-dialogue button when
    /// TG_GameManager exists.
    /// </summary>
    private void LeftBumperPressed()
    {
        if (gameStateManager.currentState != TG_GameStateManager.State.NOTEBOOK)
        {
            if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.HandleShoulderButtonToSmartphone();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.HandleShoulderButtonToSmartphone();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING ||
                gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER_DETAIL)
            {
                if(TG_Static.currentScene != "EndlessModeScene")
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.HandleShoulderButtonToBrew();
                }
                else
                {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.HandleShoulderButtonToBrew();
                }
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.GALLERY)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.galleryManager.ChangePage(false);
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.ACHIEVEMENT)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.achievementMenuManager.ChangePage(false);
            }else if (gameStateManager.currentState == TG_GameStateManager.State.IN_DIALOGUE)
            {
                if (TG_GenericSingelton<TG_GameManager>.Instance)
                {
                    TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager.autoDialogueButton.button.onClick.Invoke();
                }
            }else if (gameStateManager.currentState == TG_GameStateManager.State.COMICMENU)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.ChangePage(false);
            }
            else if (gameStateManager.currentState == TG_GameStateManager.State.READCOMIC)
            {
                TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.biggestImageLeftButton.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// The left trigger zooms the comic by -1 in READCOMIC. From dialogue or brewing it invokes the
    /// inventory's open button when the inventory manager reference is not null.
    /// </summary>
    private void LeftTriggerPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.READCOMIC)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.AddValueZoomComicRead(-1f);
        }else if(gameStateManager.currentState == TG_GameStateManager.State.IN_DIALOGUE || gameStateManager.currentState == TG_GameStateManager.State.BREWING)
        {
            TG_GenericSingelton<TG_InventoryManager>.Instance?.InventoryUIManager.InvokeOpenButton();
        }
    }

    /// <summary>
    /// The right trigger presses the drink manager's hot/cold button while brewing, and zooms the
    /// comic by +1 in READCOMIC.
    /// </summary>
    private void RightTriggerPressed()
    {
        if (gameStateManager.currentState == TG_GameStateManager.State.BREWING)
        {
            if(TG_Static.currentScene != "EndlessModeScene")
            {
                // In story scenes this looks for a TG_ControllerInputIconButtonComponent on
                // hotcoldButton's GameObject or its children. Unity's GetComponentInChildren
                // checks the object itself first.
                GameObject hotcoldButton = TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.hotcoldButton.gameObject.GetComponentInChildren<TG_ControllerInputIconButtonComponent>()?.gameObject;

                if (hotcoldButton != null)
                {
                    // If that component exists but its Image is disabled, the press is ignored.
                    // When no such component is found, the press goes through. Endless scenes skip
                    // this check.
                    if (!hotcoldButton.gameObject.GetComponent<Image>().enabled)
                    {
                        return;
                    }
                }
                // Both calls run, ButtonOnClickEvent first and then InvokeButton.
                TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.hotcoldButton.ButtonOnClickEvent();
                TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.hotcoldButton.InvokeButton();
            }
            else
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.hotcoldButton.ButtonOnClickEvent();
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.hotcoldButton.InvokeButton();
            }
        }
        
        // This is a separate if, not an else-if, so it reads currentState after the brewing branch
        // has run. The early return above skips it, but the state was still BREWING at that point,
        // so the zoom could not apply.
        if (gameStateManager.currentState == TG_GameStateManager.State.READCOMIC)
        {
            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.AddValueZoomComicRead(1f);
        }
    }

    private void LeftStickPressed()
    {
        
    }

    private void RightStickPressed()
    {
        
    }

    /// <summary>
    /// Returns false only in TWEENING. Every other state counts as accepting input.
    /// </summary>
    public bool IsControllerCanReceiveInput()
    {
        if(gameStateManager.currentState == TG_GameStateManager.State.TWEENING)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Drops every InputChangedFunction listener and moves the singleton TG_GameStateManager into
    /// TWEENING through ChangeGameState. If that singleton is the same object as gameStateManager,
    /// B is then ignored and IsControllerCanReceiveInput returns false.
    /// </summary>
    public void DisableInput()
    {
        InputChangedFunction = null;
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
    }

    /// <summary>
    /// Rumbles at the given intensity for the given number of real-time seconds, first cancelling
    /// any rumble this class started. The cancel happens in any mode, but a new rumble starts only
    /// in gamepad mode. Example: VibrateJoystick(0.5f, 0.3f), then VibrateJoystick(1f, 0.2f) 0.1 s
    /// later. The first coroutine stops, the device stops, and the second rumble runs 0.2 s, ending
    /// about 0.3 s after the first call.
    /// </summary>
    public void VibrateJoystick(float intensity, float duration)
    {
        if (vibrateCorutine != null)
        {
            StopCoroutine(vibrateCorutine);
            vibrateCorutine = null;
            // Needed because stopping the coroutine skips its own StopVibration, which would leave
            // the device rumbling.
            InputManager.ActiveDevice.StopVibration();
        }

        if (CurrentTypeControllerState == ControllerType.JOYSTICK)
        {
            vibrateCorutine = StartCoroutine(DoVibrateJoystick(intensity, duration));
        }
    }

    /// <summary>
    /// Vibrate and StopVibration each address InputManager.ActiveDevice at the moment they run. If
    /// the active device changes during the wait, the stop goes to the new device.
    /// </summary>
    IEnumerator DoVibrateJoystick(float intensity, float duration)
    {
        InputManager.ActiveDevice.Vibrate(intensity);
        // WaitForSecondsRealtime ignores Time.timeScale, so the rumble still ends on time while
        // the game runs at a zero time scale.
        yield return new WaitForSecondsRealtime(duration);
        InputManager.ActiveDevice.StopVibration();
    }

    /// <summary>
    /// Only KEYBOARD (0) and JOYSTICK (1) are distinct. MOUSE and KEYMOUSE are aliases of KEYBOARD,
    /// so comparisons with them behave exactly like KEYBOARD, and code that branches on JOYSTICK
    /// treats all three alike.
    /// </summary>
    public enum ControllerType
    {
        KEYBOARD = 0,
        JOYSTICK = 1,
        MOUSE = KEYBOARD,
        KEYMOUSE = KEYBOARD,
    }
} 
