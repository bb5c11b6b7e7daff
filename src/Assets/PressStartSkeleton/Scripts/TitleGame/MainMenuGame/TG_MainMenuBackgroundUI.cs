/*
 * Holds references to the main menu camera panels and the title text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_MainMenuBackgroundUI : MonoBehaviour
{
    public TG_MainMenuCameraPanel[] mainMenuCameraPanels;

    public Text titleText;
}
