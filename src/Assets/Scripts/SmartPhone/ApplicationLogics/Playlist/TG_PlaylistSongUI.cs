/*
 * Drives the look of one playlist row: the text colours, the background, the play/speaker icon and
 * the favourite icons. Pointer and selection events switch a hover highlight on and off.
 * SetPlayUISong and SetUnplayUISong mark the row that is playing, and the isCurrentlyPlay flag
 * they set keeps the icon visible when the pointer leaves. The favourite-mode methods use DOTween
 * to slide the content's anchorMin, which makes room for the favourite toggle image. Outside that
 * mode, the small flag shows only for favourite rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TG_PlaylistSongUI : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler , IPointerClickHandler , ISelectHandler ,IDeselectHandler
{
    private TG_ScriptableMusicSongApp musicSongScriptableObject;

    public TG_ScriptableMusicSongApp MusicSongAppsScriptableObject
    {
        set
        {
            musicSongScriptableObject = value;
        }
        get
        {
            return musicSongScriptableObject;
        }
    }

    [Header("UI")]
    [SerializeField]
    private Image backgroundPlaylistSongPanel;

    [SerializeField]
    private RectTransform contentrectTransform;

    [SerializeField]
    private Text artistNameText;

    [SerializeField]
    private Text songNameText;

    [SerializeField]
    private Button playlistSongButton;

    [SerializeField]
    private Image playImage;

    [SerializeField]
    private Image favoriteImage;

    [SerializeField]
    private Image favoriteFlagImage;

    [SerializeField]
    private Image notificationImage;


    public Text ArtistNameText
    {
        set
        {
            artistNameText = value;
        }
        get
        {
            return artistNameText;
        }
    }

    public Text SongNameText
    {
        set
        {
            songNameText = value;
        }
        get
        {
            return songNameText;
        }
    }

    public Button PlaylistSongButton
    {
        set
        {
            playlistSongButton = value;
        }
        get
        {
            return playlistSongButton;
        }
    }

    public Image PlayImage
    {
        set
        {
            playImage = value;
        }
        get
        {
            return playImage;
        }
    }

    public int index;


    [SerializeField]
    private Sprite speakerPlayIcon;
    [SerializeField]
    private Sprite playIcon;


    [SerializeField]
    private Sprite likedIcon;
    [SerializeField]
    private Sprite unlikedIcon;

    /// <summary>
    /// Drives which favourite sprite and layout the favourite-mode methods pick. Setting it through
    /// the property changes no sprite; SetFavoriteSong and UnSetFavoriteSong update both the flag
    /// and the sprite.
    /// </summary>
    private bool favoriteSong;

    public bool FavoriteSong
    {
        set
        {
            favoriteSong = value;
        }
        get
        {
            return favoriteSong;
        }
    }

    #region Setting UI
    /// <summary>
    /// The "play" pair is used both for the playing row and for the hover highlight, so a hovered
    /// row looks like a playing one apart from the text colour.
    /// </summary>
    [Header("Setting UI")]
    [SerializeField]
    private Color playBackgroundColor = new Color32(44, 44, 44, 255);
    [SerializeField]
    private Color unplayBackgroundColor = new Color32(26, 26, 26, 255);

    [SerializeField]
    private Color playTextColor = new Color32(109, 200, 64 , 255);
    [SerializeField]
    private Color unplayTextColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// Only the x of anchorMin changes between these layouts. Favourite mode indents the content to
    /// 0.135, a favourite row outside that mode indents to 0.06 to fit the flag, and any other row
    /// sits at 0.
    /// </summary>
    [SerializeField]
    private Vector2 activeAncorMinRectransform = new Vector2(0.135f, 0f);
    [SerializeField]
    private Vector2 deactiveAncorMinRectransform = new Vector2(0f, 0f);

    [SerializeField]
    private Vector2 deactiveFavAncorMinRectransform= new Vector2(0.06f, 0);
    #endregion

    #region Event Trigger
    private EventTrigger trigger;
    #endregion
    /// <summary>
    /// Set only by SetPlayUISong and SetUnplayUISong; UnhoverUnplayUI reads it so the icon of the
    /// playing row stays visible.
    /// </summary>
    private bool isCurrentlyPlay;


    /// <summary>
    /// Pointer enter, click and select all apply the hover highlight; exit and deselect remove it,
    /// so mouse and controller navigation behave alike.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        HoverUnplayUI();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UnhoverUnplayUI();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        HoverUnplayUI();
    }

    public void OnSelect(BaseEventData eventData)
    {
        HoverUnplayUI();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        UnhoverUnplayUI();
    }

    public void SetActiveNotification(bool setactive)
    {
        notificationImage.gameObject.SetActive(setactive);
    }

    public bool GetActiveNotification()
    {
        return notificationImage.gameObject.activeSelf;
    }

    /// <summary>
    /// Marks this row as the one playing: the speaker icon and the play colours, kept after unhover
    /// because isCurrentlyPlay becomes true.
    /// </summary>
    public void SetPlayUISong()
    {
        
        playImage.gameObject.SetActive(true);
        artistNameText.color = playTextColor;
        songNameText.color = playTextColor;
        playImage.sprite = speakerPlayIcon;
        playImage.preserveAspect = true;

        backgroundPlaylistSongPanel.color = playBackgroundColor;

        isCurrentlyPlay = true;
    }

    /// <summary>
    /// Fully resets the row: the icon is hidden and swapped back to the play sprite, the unplay
    /// colours are used, and the playing flag is cleared.
    /// </summary>
    public void SetUnplayUISong()
    {
        playImage.gameObject.SetActive(false);
        artistNameText.color = unplayTextColor;
        songNameText.color = unplayTextColor;
        playImage.sprite = playIcon;
        playImage.preserveAspect = true;

        backgroundPlaylistSongPanel.color = unplayBackgroundColor;

        isCurrentlyPlay = false;
    }

    /// <summary>
    /// Gives the unplay text colours and play sprite but then reapplies the hover highlight, so the
    /// row looks hovered. isCurrentlyPlay is left as it was, so a row that was playing still keeps
    /// its icon after a later unhover.
    /// </summary>
    public void HoverSetUnplayUISong()
    {
        playImage.gameObject.SetActive(false);
        artistNameText.color = unplayTextColor;
        songNameText.color = unplayTextColor;
        playImage.sprite = playIcon;
        playImage.preserveAspect = true;

        HoverUnplayUI();
    }

    public void HoverUnplayUI()
    {
        playImage.gameObject.SetActive(true);
        backgroundPlaylistSongPanel.color = playBackgroundColor;
    }

    /// <summary>
    /// The background always returns to the unplay colour, even on the playing row; only the icon's
    /// visibility depends on isCurrentlyPlay.
    /// </summary>
    public void UnhoverUnplayUI()
    {
        if(!isCurrentlyPlay)
        {
            playImage.gameObject.SetActive(false);
        }

        backgroundPlaylistSongPanel.color = unplayBackgroundColor;
    }

    /// <summary>
    /// Updates the state and the sprite but not the layout; call DeactiveFavoriteMode or
    /// SetFavoriteSongUI afterwards to move the content and show the flag.
    /// </summary>
    public void SetFavoriteSong()
    {
        favoriteSong = true;
        favoriteImage.sprite = likedIcon;
    }

    public void UnSetFavoriteSong()
    {
        favoriteSong = false;
        favoriteImage.sprite = unlikedIcon;
    }

    public void ActiveFavoriteMode()
    {
        // DOComplete first jumps any running anchor tween to its end, so repeated toggles don't
        // stack tweens fighting over anchorMin. The new tween then slides to 0.135 over 0.3 s.
        this.contentrectTransform.DOComplete();
        this.contentrectTransform.DOAnchorMin(activeAncorMinRectransform, 0.3f);

        if (favoriteSong)
        {
            favoriteImage.sprite = likedIcon;
        }
        else
        {
            favoriteImage.sprite = unlikedIcon;
        }
            

        this.favoriteFlagImage.gameObject.SetActive(false);
        this.favoriteImage.gameObject.SetActive(true);
    }

    public void DeactiveFavoriteMode()
    {
        this.contentrectTransform.DOComplete();

        // Favourite rows stop at 0.06 so the flag stays visible to the left of the text, and other
        // rows go back to 0.
        if (favoriteSong)
        {
            this.contentrectTransform.DOAnchorMin(deactiveFavAncorMinRectransform, 0.3f);
        }
        else
        {
            this.contentrectTransform.DOAnchorMin(deactiveAncorMinRectransform, 0.3f);
        }

        this.favoriteFlagImage.gameObject.SetActive(favoriteSong);
        this.favoriteImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// A duration of 0 places the content at once, for the first layout of a row without animation.
    /// It sets only the anchor and the flag and leaves favoriteImage untouched.
    /// </summary>
    public void SetFavoriteSongUI()
    {
        if (favoriteSong)
        {
            this.contentrectTransform.DOAnchorMin(deactiveFavAncorMinRectransform, 0f);
        }
        else
        {
            this.contentrectTransform.DOAnchorMin(deactiveAncorMinRectransform, 0f);
        }

        this.favoriteFlagImage.gameObject.SetActive(favoriteSong);
    }
}
