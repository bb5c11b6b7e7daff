/*
 * Holds scene references to a chat balloon's canvas, panel and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_BallonChatUI : MonoBehaviour
{
    public RectTransform chatBallonCanvas;
    public RectTransform chatBallonPanel;
    public Text chatBallonText;
}
