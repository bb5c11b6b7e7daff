using System.Linq;
using UnityEngine.EventSystems;
using Xunit;
using ControllerType = TG_ControllerInputManager.ControllerType;
using State = TG_GameStateManager.State;

/// <summary>Keyboard and gamepad on the menu screens: the device in use decides the controller mode, and each reaches the screen's handlers.</summary>
public class ControllerTests
{
    static ControllerType Mode => TG_ControllerInputManager.Instance.CurrentTypeControllerState;
    static State GameState => TG_GameStateManager.Instance.currentState;

    [Fact]
    public void TheGamepadAndTheKeyboardTakeTurnsOnTheMenus()
    {
        using var run = new GameRun();
        run.Input("wait 1", "click SelectLanguage", "wait 9");
        Assert.Equal(ControllerType.KEYBOARD, Mode);

        // A mouse click chose the language, so the game starts in keyboard mode and this pad press
        // has to switch it to joystick.
        run.Input("pad Action1", "wait 2");
        Assert.Equal(ControllerType.JOYSTICK, Mode);
        Assert.Equal(State.SELECT_PROFILE, GameState);
        // Switching to the gamepad focuses the first profile slot, so the next Action1 submits
        // that slot without a pointer click.
        Assert.Equal("ProfileSlot(Clone)", EventSystem.current.currentSelectedGameObject.name);
        run.Input("pad Action1", "wait 3");
        Assert.Equal(State.INPUT_NAME, GameState);

        // Clicks and typing switch the game back to keyboard mode, so Escape is read as a keyboard
        // cancel on the quit pop-up.
        run.Input("click NameInput", "type Alice", "click SubmitName", "wait 1", "click Yes", "wait 3", "click QuitButton", "wait 1");
        Assert.Equal(ControllerType.KEYBOARD, Mode);
        Assert.Equal(State.POP_UP_CONFIRMATION, GameState);
        run.Input("key Escape", "wait 1");
        Assert.Equal(State.MAIN_MENU, GameState);

        // after a click, the first pad press switches the device and the next one acts
        run.Input("click QuitButton", "wait 1", "pad Action2", "wait 0.1");
        Assert.Equal(State.POP_UP_CONFIRMATION, GameState);
        run.Input("pad Action2", "wait 1");
        Assert.Equal(ControllerType.JOYSTICK, Mode);
        Assert.Equal(State.MAIN_MENU, GameState);
        // Action2 cancels the quit pop-up rather than confirming it, so the game never asks to
        // quit.
        Assert.False(UnityEngine.Engine.QuitRequested);
    }
}
