using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One episode (game content) of the switch-episode screen: its picture, its name and the button that picks it.
/// </summary>
public class TG_EpisodeButtonUI : MonoBehaviour
{
    [SerializeField] private Button episodeButton;
    [SerializeField] private Image contentImage;
    [SerializeField] private Text contentNameText;

    public void AddButtonOnClick(UnityAction action)
    {
        episodeButton.onClick.AddListener(action);
    }

    public void SetContentUI(TG_GameContentDataScriptableObject gameContentData)
    {
        contentImage.sprite = gameContentData.contentSprite;
        contentNameText.text = gameContentData.contentName;
    }

    public void SelectButton()
    {
        episodeButton.Select();
    }

    public RectTransform GetRectTransform()
    {
        return GetComponent<RectTransform>();
    }
}
