/*
 * Steam integration for the platform layer. Init spawns a SteamManager prefab under a parent and
 * returns its TG_PlatformBaseManager. ShowVirtualKeyboard stores a caller callback and length
 * limit, then opens Steam's gamepad text input. The Steam callback registered in OnEnable reads
 * the text when the input closes, passes it to the stored callback, then closes the floating input
 * and clears the callback. Rich presence sets steam_display tokens based on the current scene.
 */
using System;
using Steamworks;
using UnityEngine;

[DisallowMultipleComponent]
public class TG_SteamManager : TG_PlatformBaseManager {
    #region Property Steam Virtual Keyboard
    protected Callback<GamepadTextInputDismissed_t> m_gamepadTextInputDismissed;
    /// <summary>
    /// Static so the static ShowVirtualKeyboard can hand a callback to the instance's dismissal
    /// handler; only one caller waits at a time, and a new call replaces the old callback.
    /// </summary>
    protected static Action<string, bool> OnGamepadTextInputDismissedAction;

    /// <summary>
    /// The same bound passed to Steam when opening the input is reused when reading the text back.
    /// </summary>
    private static uint _maxLengthTextInput;

    #endregion Property Steam Virtual Keyboard

    [SerializeField] private SteamManager _steamManager;

    #region Función de la clase padre

    public override void Init(Transform parentTransform, out TG_PlatformBaseManager platformBaseManager)
    {
        platformBaseManager = null;
        // The instantiated prefab must carry a TG_PlatformBaseManager, or the out value stays
        // null.
        platformBaseManager = Instantiate(_steamManager, parentTransform).GetComponent<TG_PlatformBaseManager>();
    }

    #endregion

    private void OnEnable()
    {
        // This is the only place the dismissal handler is registered, so a keyboard opened with no
        // enabled instance never reports back.
        m_gamepadTextInputDismissed = Callback<GamepadTextInputDismissed_t>.Create(OnGamepadTextInputDismissed);
    }
    

    public static bool ShowVirtualKeyboard(Action<string, bool> callbackGamepadTextInputDismissedAction, EGamepadTextInputMode inputMode, EGamepadTextInputLineMode textInputLineMode, string description, uint maxLength, string existingText)
    {
        OnGamepadTextInputDismissedAction = callbackGamepadTextInputDismissedAction;
        _maxLengthTextInput = maxLength;

        // Returns Steam's answer on whether the text input could be shown.
        return SteamUtils.ShowGamepadTextInput(inputMode, textInputLineMode, description, maxLength, existingText);
    }

    private static void HideVirtualKeyboard()
    {
        SteamUtils.DismissFloatingGamepadTextInput();
        // Clearing the callback keeps a later dismissal from reaching a caller that has already
        // been answered.
        OnGamepadTextInputDismissedAction = null;
    }

    #region RichPresence

    /// <summary>
    /// Picks a status by scene: main menu, in-game with the current day, endless mode, or cleared
    /// presence for any other scene.
    /// </summary>
    public override void UpdateRichPresence()
    {
        if (TG_Static.currentScene == TG_Static.SCENE_MAIN_MENU)
        {
            SteamFriends.SetRichPresence("steam_display", "#Status_MainMenu");
        }
        else if (TG_Static.currentScene == TG_Static.SCENE_INGAME)
        {
            string day = TG_Static.CurrentDay.day.ToString();
            // Blank day text clears presence instead of publishing an empty day.
            if (string.IsNullOrWhiteSpace(day))
            {
                ClearRichPresence();
            }
            else
            {
                SteamFriends.SetRichPresence("day", day);
                SteamFriends.SetRichPresence("steam_display", "#StatusStory");
            }
        }
        else if (TG_Static.currentScene == "EndlessModeScene")
        {
            SteamFriends.SetRichPresence("steam_display", "#Status_EndlessMode");
        }
        else
        {
            ClearRichPresence();
        }
    }

    /// <summary>
    /// In endless mode the text is shown as a score only in challenge mode, and free brew mode
    /// ignores it. In other scenes the text is published under the "text" key.
    /// </summary>
    public override void SetRichPresence(string text)
    {
        if (TG_Static.currentScene == "EndlessModeScene")
        {
            if (TG_GenericSingelton<TG_EndlessModeManager>.Instance.gameMode ==
                TG_EndlessModeManager.GameMode.CHALLENGEMODE)
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    SteamFriends.SetRichPresence("steam_display", "#Status_ChallengeMode");
                }
                else
                {
                    SteamFriends.SetRichPresence("score", text);
                    SteamFriends.SetRichPresence("steam_display", "#Status_ChallengeModeWithScore");
                }
            }
            else
            {
                SteamFriends.SetRichPresence("steam_display", "#Status_FreeBrew");
            }
        }
        else
        {
            SteamFriends.SetRichPresence("text", text);
            SteamFriends.SetRichPresence("steam_display", "#StatuFull");
        }
    }

    public override void ClearRichPresence()
    {
        SteamFriends.ClearRichPresence();
    }

    #endregion

    #region Callback

    private void OnGamepadTextInputDismissed(GamepadTextInputDismissed_t pCallback)
    {
        // Stays empty when the player cancels, so the callback receives "" and false.
        string result = string.Empty;
        if (pCallback.m_bSubmitted)
        {
            SteamUtils.GetEnteredGamepadTextInput(out result, _maxLengthTextInput);
        }
        // Invoked before HideVirtualKeyboard because that call clears the callback field.
        OnGamepadTextInputDismissedAction?.Invoke(result, pCallback.m_bSubmitted);
        HideVirtualKeyboard();
    }

    #endregion
}
