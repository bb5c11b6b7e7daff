/*
 * Holds inspector references to the pause panel, its option button contents and its resume, save,
 * load, options and quit buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_InGamePausePanel : MonoBehaviour {
    public List<TG_OptionButtonContent> buttonList;
    public Button resumeGameButton;
    public Button saveGameButton;
    public Button loadGameButton;
    public Button optionsMenuButton;
    public Button quitGameButton;

    public GameObject gamePausedPanel;
}
