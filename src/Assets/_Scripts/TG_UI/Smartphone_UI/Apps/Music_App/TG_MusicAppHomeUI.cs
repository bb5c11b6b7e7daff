/*
 * Holds a home-style music panel's widgets: it wires its buttons to actions from the music app and
 * writes song details, the playlist title and the play/pause sprite into them. Each widget is
 * checked for null before use.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_MusicAppHomeUI : MonoBehaviour
{
    public Image coverImage;

    public Text titleText;
    public Text songNameText;
    public Text artistNameText;

    public Button previousButton;
    public Button playPauseButton;
    public Button nextButton;

    public Button openPlaylistButton;

    public void InitOpenPlaylistButton(System.Action action)
    {
        // Each call adds another listener, so wiring the same button twice would run the action
        // twice per click.
        openPlaylistButton?.onClick.AddListener(() => { action(); });
    }

    public void InitPreviousButton(System.Action action)
    {
        previousButton?.onClick.AddListener(() => { action(); });
    }

    public void InitNextButton(System.Action action)
    {
        nextButton?.onClick.AddListener(() => { action(); });
    }

    public void InitPlayPauseButton(System.Action action)
    {
        playPauseButton?.onClick.AddListener(() => { action(); });
    }

    public void SetMusicInformation(TG_MusicApp.MusicInformation musicInformation)
    {
        if (coverImage != null)
        {
            coverImage.sprite = musicInformation.coverImage;
        }
        if (songNameText != null)
        {
            songNameText.text = musicInformation.songName;
        }
        if (artistNameText != null)
        {
            artistNameText.text = musicInformation.artistName;
        }
    }

    /// <summary>
    /// Clears the cover to null, where the music app's own reset shows its default cover instead.
    /// </summary>
    public void ResetInformationUI()
    {
        if (coverImage != null)
        {
            coverImage.sprite = null;
        }
        if (songNameText != null)
        {
            songNameText.text = "";
        }
        if (artistNameText != null)
        {
            artistNameText.text = "";
        }
    }

    public void SetCurrentPlaylistName(string text)
    {
        if (titleText != null)
        {
            titleText.text = text;
        }
    }

    public void ChangePlayPauseImage(Sprite sprite)
    {
        if (playPauseButton != null)
        {
            // The sprite is set on the Image component of the button's own object.
            playPauseButton.GetComponent<Image>().sprite = sprite;
        }
    }
}
