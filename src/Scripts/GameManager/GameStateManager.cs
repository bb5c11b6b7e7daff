/*
 * Tracks which screen or mode the game is in as one shared state, remembers the last state before
 * a transition, and passes dialogue entry on to the game manager. Changing state through
 * ChangeGameState keeps previousState and the game manager's own state in step.
 */
using UnityEngine;

public class TG_GameStateManager : TG_GenericSingelton<TG_GameStateManager>
{
    /// <summary>
    /// Starts as TWEENING, so the first ChangeGameState call leaves previousState at its default,
    /// MAIN_MENU.
    /// </summary>
    public State currentState = State.TWEENING;
    public State previousState;
    
    public enum State
    {
        //Menu State
        MAIN_MENU,
        OPTION_MAIN_MENU,
        EXTRAS_MAIN_MENU,
        ACHIEVEMENT,
        SELECT_EPISODE,
        LOAD_GAME,
        GALLERY,
        GALLERY_BIG_IMAGE,
        COMICMENU,
        READCOMIC,
        PRESS_ANY_KEY,
        SELECT_PROFILE,
        CONFIRMATION_LOAD_GAME,
        CALENDAR_LOAD_GAME,
        CONFIRMATION_EXIT_GAME,
        MOD_MENU,
        OPENING_CUTSCENE,
        DAILY_CUTSCENE,
        IN_DIALOGUE,
        BREWING,
        VIEWING_GLASS,
        MENU_IN_GAME,
        OPTION_IN_GAME,
        SAVE_LOAD_IN_GAME,
        POPUP_IN_GAME,
        CHAT_LOG,
        NOTEBOOK,
        LATTE_ART,
        READING_NEWSPAPER,
        INVENTORY,
        SHOW_IMAGE,
        PHONE_HOME,
        PHONE_DRINK,
        PHONE_SOCMED,
        PHONE_SOCMED_ACCOUNT,
        PHONE_MUSIC,
        PHONE_MUSIC_NOW_PLAYING,
        PHONE_NEWSPAPER,
        PHONE_NEWSPAPER_DETAIL,
        ENDLESS_START_MENU,
        ENDLESS_RESULT,
        ENDLESS_DIALOGUE,
        ENDLESS_PAUSE_MENU,
        ENDLESS_CHARACTER_SELECT,
        INPUT_NAME,
        NAME_CONFIRMATION,
        POP_UP_CONFIRMATION,
        POP_UP_LOAD,
        TWEENING,
        INIT_SCREEN,
        NEGATIVE
    }

    public void ChangeGameState(State currentStateValue)
    {
        // TWEENING is never recorded, so MAIN_MENU -> TWEENING -> GALLERY leaves previousState as
        // MAIN_MENU.
        if (currentState != State.TWEENING)
        {
            previousState = currentState;
        }
        currentState = currentStateValue;
        if (TG_GameManager.Instance != null)
        {
            // Only entering IN_DIALOGUE is mirrored, and only when the game manager is not already
            // in DIALOGUE_INGAME; leaving dialogue changes nothing there.
            if (currentState == State.IN_DIALOGUE && TG_GameManager.Instance.GetGameState() != GameState.DIALOGUE_INGAME)
            {
                TG_GameManager.Instance.ChangeGameState(GameState.DIALOGUE_INGAME);
            }
        }
    }
}
