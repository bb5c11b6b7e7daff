/*
 * Sets up one chat log row: the speaker name and its colour, the dialogue text, the balloon
 * colour, and one child alignment applied to every listed layout group.
 */
using UnityEngine;

using UnityEngine.UI;

using TMPro;



public class TG_ChatLogContentBarUI : MonoBehaviour

{

    [SerializeField] private HorizontalOrVerticalLayoutGroup[] horizontalOrVerticalLayoutGroup;

    [SerializeField] private Image chatBallonImage;

    public Text characterNameText;

    public TextMeshProUGUI dialogueText;



    public void SetText(string characterName, string dialogueText, Color nameColor)

    {

        this.characterNameText.text = characterName;

        this.dialogueText.text = dialogueText;

        this.characterNameText.color = nameColor;

    }



    /// <summary>
    /// Every group in the array gets the same anchor, and an empty array changes nothing.
    /// </summary>
    public void SetAlignmentLayout(TextAnchor textAnchor)

    {

        for (int j = 0; j < horizontalOrVerticalLayoutGroup.Length; j++)

        {

            horizontalOrVerticalLayoutGroup[j].childAlignment = textAnchor;

        }

    }



    public void ChangeChatBallonImageColor(Color color)

    {

        chatBallonImage.color = color;

    }

}
