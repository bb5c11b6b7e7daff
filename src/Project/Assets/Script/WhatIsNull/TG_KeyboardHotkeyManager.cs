/*
 * Routes keyboard hotkeys to game actions based on the current game state and scene. OnEnable
 * creates the InControl action set with default bindings, OnDisable destroys it, and Start caches
 * the game state manager. HandlerKeyboard is not invoked in this class, so its caller decides when
 * hotkeys are read. Each handler switches on TG_GameStateManager.currentState and, where behavior
 * differs, on the scene name to reach the story-mode or endless-mode manager.
 */
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class TG_KeyboardHotkeyManager : MonoBehaviour {
    public KeyboardPlayerActions keyboardPlayerActions;
    private TG_GameStateManager gameStateManager;

    /// <summary>
    /// A new action set is created on each enable and destroyed on each disable, so bindings reset
    /// to defaults whenever the component is re-enabled.
    /// </summary>
    void OnEnable() {
        this.keyboardPlayerActions = KeyboardPlayerActions.CreateWithDefaultBindings();
    }

    void OnDisable() {
        this.keyboardPlayerActions.Destroy();
    }

    void Start() {
        gameStateManager = TG_GameStateManager.Instance;
    }

    public void HandlerKeyboard() {
        // IsPressed holds for every frame the key is down, so the cup keeps rotating while the key
        // is held; the WasPressed checks below fire only on the frame of the press.
        if (keyboardPlayerActions.RBButton.IsPressed) {
            RotateCupHandler(1);
        }
        if (keyboardPlayerActions.LBButton.IsPressed) {
            RotateCupHandler(-1);
        }
        if (keyboardPlayerActions.Escape.WasPressed) {
            EscapeHandler();
        }
        if (keyboardPlayerActions.Submit.WasPressed) {
            EnterButtonHandler();
        }
        if (keyboardPlayerActions.Confirm.WasPressed) {
            ConfirmButtonHandler();
        }
        if (keyboardPlayerActions.SmartPhoneToggle.WasPressed) {
            SmartPhoneToggle();
        }
    }

    private void EscapeHandler() {
        // Escape pauses from dialogue, brewing, the in-game menu and any phone state. Otherwise it
        // backs out of the open menu, gallery, save/load, chat log, name input, calendar, pop-up
        // or profile selection; states not listed do nothing.
        if (gameStateManager.currentState == TG_GameStateManager.State.IN_DIALOGUE) {
            // In dialogue only the story and demo scenes pause, and not while a comic panel
            // manager exists with its panel active.
            if (TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == "InGameDemoScene") {
                if (!TG_ComicPanelManager.Instance || !TG_ComicPanelManager.Instance.comicPanelActive) {
                    TG_GameManager.Instance.optionsUIManager.PauseGame();
                }
            }
        } else if (gameStateManager.currentState == TG_GameStateManager.State.BREWING) {
            // Story and demo scenes use the game manager's options UI, the endless scene uses the
            // endless-mode manager's, and any other scene does nothing.
            if (TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == "InGameDemoScene") {
                TG_GameManager.Instance.optionsUIManager.PauseGame();
            } else if (TG_Static.currentScene == "EndlessModeScene") {
                TG_EndlessModeManager.Instance.optionsUIManager.PauseGame();
            }
        } else if (gameStateManager.currentState == TG_GameStateManager.State.MENU_IN_GAME) {
            if (TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == "InGameDemoScene") {
                TG_GameManager.Instance.optionsUIManager.PauseGame();
            } else if (TG_Static.currentScene == "EndlessModeScene") {
                TG_EndlessModeManager.Instance.optionsUIManager.PauseGame();
            }
        } else if (gameStateManager.currentState == TG_GameStateManager.State.PHONE_DRINK || gameStateManager.currentState == TG_GameStateManager.State.PHONE_HOME
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED || gameStateManager.currentState == TG_GameStateManager.State.PHONE_SOCMED_ACCOUNT
            || gameStateManager.currentState == TG_GameStateManager.State.PHONE_MUSIC_NOW_PLAYING || gameStateManager.currentState == TG_GameStateManager.State.PHONE_NEWSPAPER_DETAIL) {
            if (TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == "InGameDemoScene") {
                TG_GameManager.Instance.optionsUIManager.PauseGame();
            } else if (TG_Static.currentScene == "EndlessModeScene") {
                TG_EndlessModeManager.Instance.optionsUIManager.PauseGame();
            }
        } else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_MAIN_MENU) {
            TG_MainMenuManager.Instance.CloseMenu();
        } else if (gameStateManager.currentState == TG_GameStateManager.State.OPTION_IN_GAME) {
            // Any scene other than the endless one, including the main menu, closes options
            // through the game manager.
            if (TG_Static.currentScene != "EndlessModeScene") {
                TG_GameManager.Instance.optionsUIManager.CloseOptions();
            } else {
                TG_EndlessModeManager.Instance.optionsUIManager.CloseOptions();
            }
        } else if (gameStateManager.currentState == TG_GameStateManager.State.LOAD_GAME) {
            // Load game closes through the main menu, like the main-menu options state.
            TG_MainMenuManager.Instance.CloseMenu();
        } else if (gameStateManager.currentState == TG_GameStateManager.State.GALLERY) {
            TG_MainMenuManager.Instance.extrasMenuPanel.galleryManager.BackToMainMenu();
        } else if (gameStateManager.currentState == TG_GameStateManager.State.GALLERY_BIG_IMAGE) {
            TG_MainMenuManager.Instance.extrasMenuPanel.galleryManager.closeBiggestImageButton.onClick.Invoke();
        } else if (gameStateManager.currentState == TG_GameStateManager.State.SAVE_LOAD_IN_GAME) {
            TG_GameManager.Instance.saveMenuManager.CloseSaveMenu();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.CHAT_LOG) {
            TG_GameManager.Instance.chatLogManager.chatLogUI.backChatLogButton.onClick.Invoke();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.INPUT_NAME) {
            TG_NameKeys.Instance.ControllerBackToMainMenu();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.CALENDAR_LOAD_GAME) {
            // The calendar back button comes from the main-menu or the in-game save menu; the demo
            // and endless scenes do nothing here.
            if(TG_Static.currentScene == TG_Static.SCENE_MAIN_MENU) {
                TG_MainMenuManager.Instance.saveMenuManager.calendarUIManager.backMainMenuButton.onClick.Invoke();
            }else if(TG_Static.currentScene == TG_Static.SCENE_INGAME) {
                TG_GameManager.Instance.saveMenuManager.calendarUIManager.backMainMenuButton.onClick.Invoke();
            }
        } else if(gameStateManager.currentState == TG_GameStateManager.State.POP_UP_LOAD) {
            // Escape on either pop-up answers No, matching the Yes that Confirm gives in
            // ConfirmButtonHandler.
            TG_PopUpManager.Instance.InvokeNoButton();
        } else if (gameStateManager.currentState == TG_GameStateManager.State.POP_UP_CONFIRMATION) {
            TG_PopUpManager.Instance.InvokeNoButton();
        } else if (gameStateManager.currentState == TG_GameStateManager.State.SELECT_PROFILE) {
            TG_ProfileUIManager.Instance.HandleBButtonCurrentSelectProfileButton();
        }
    }

    private void RotateCupHandler(int value) {
        // value is +1 for RB and -1 for LB; rotation applies only during latte art.
        if (gameStateManager.currentState == TG_GameStateManager.State.LATTE_ART) {
            if(TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == "InGameDemoScene") {
                TG_GameManager.Instance.latteArtManager.AddRotateFluidSimObject(value);
            } else if(TG_Static.currentScene == "EndlessModeScene") {
                TG_EndlessModeManager.Instance.latteArtManager.AddRotateFluidSimObject(value);
            }
        }
    }

    private void EnterButtonHandler() {
        // Only while reading the newspaper, and only if its button exists and is interactable, is
        // its click invoked.
        if(gameStateManager.currentState == TG_GameStateManager.State.READING_NEWSPAPER) {
            //click newspaper semi forcefully
            Button newspaperButton = TG_GameManager.Instance.newspaperManager.newspaperObj.newspaperButton;
            if(newspaperButton && newspaperButton.interactable) {
                newspaperButton.onClick.Invoke();
            }
        }
    }

    private void ConfirmButtonHandler() {
        if (gameStateManager.currentState == TG_GameStateManager.State.INPUT_NAME) {
            // Confirm enters a typed name or answers Yes on a pop-up; other states ignore it.
            TG_NameKeys.Instance.ConfirmName();
        }else if(gameStateManager.currentState == TG_GameStateManager.State.POP_UP_LOAD) {
            TG_PopUpManager.Instance.InvokeYesButton();
        } else if (gameStateManager.currentState == TG_GameStateManager.State.POP_UP_CONFIRMATION) {
            TG_PopUpManager.Instance.InvokeYesButton();
        }
    }

    private void SmartPhoneToggle() {
        // The phone opens from brewing in any of the three scenes, but from dialogue only in the
        // story and demo scenes and only when the comic panel is not active.
        if (gameStateManager.currentState == TG_GameStateManager.State.BREWING) {
            if (TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == "InGameDemoScene") {
                TG_GameManager.Instance.smartPhoneManager.OpenSmartPhone();
            } else if (TG_Static.currentScene == "EndlessModeScene") {
                TG_EndlessModeManager.Instance.smartPhoneManager.OpenSmartPhone();
            }
        } else if (gameStateManager.currentState == TG_GameStateManager.State.IN_DIALOGUE) {
            if (TG_Static.currentScene == TG_Static.SCENE_INGAME || TG_Static.currentScene == "InGameDemoScene") {
                if (!TG_ComicPanelManager.Instance.comicPanelActive) {
                    TG_GameManager.Instance.smartPhoneManager.OpenSmartPhone();
                }
            }
        }
    }
}
