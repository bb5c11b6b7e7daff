/*
 * Holds the chat log's scene references: content root, back button, panel and scrollbar.
 */
using UnityEngine;

using UnityEngine.UI;

using TMPro;



public class TG_ChatLogUI : MonoBehaviour

{

    public GameObject chatLogContent;

    public Button backChatLogButton;

    public GameObject chatLogUIPanel;

    public Scrollbar chatLogScroolBar;

}
