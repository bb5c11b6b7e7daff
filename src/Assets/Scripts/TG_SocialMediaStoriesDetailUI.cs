/*
 * Shows the detail view for one story, using one of two panels: one when the story has a sprite,
 * the other when it has none. It also mirrors the like state of the list entry that opened it.
 * Either SetStoriesDetailUI overload closes the unused panel, fills the chosen one, brings it to
 * the front and records it as currentActiveDetailUI. The StoriesModel overload also opens the
 * matching reply list, fills it with replies, merges hashtags into the model and runs story arc
 * commands. Later scroll, hyperlink and like calls all go to the panel and reply list recorded
 * last.
 */
using Febucci.UI;
using _TorroVia.CoffeeTalk2;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_SocialMediaStoriesDetailUI : MonoBehaviour
{
    [SerializeField]
    TG_SocialMediaStoriesDetailUIComponent storiesDetailWithImageUI, storiesDetailWithoutImageUI;
    [SerializeField]
    TG_SocialMediaStoriesUI socialMediaStoriesReplyListUI, socialMediaStoriesReplyListUI2;

    /// <summary>
    /// Panel picked by the latest SetStoriesDetailUI call. Like sprites, hyperlink calls and the
    /// LikeButton property all use it.
    /// </summary>
    TG_SocialMediaStoriesDetailUIComponent currentActiveDetailUI;
    /// <summary>
    /// Only the StoriesModel overload of SetStoriesDetailUI assigns this.
    /// </summary>
    TG_SocialMediaStoriesUI currentActiveReplyListUI;

    public CanvasGroup canvasGroup;

    [Header("Button State Sprite")]
    [SerializeField] Sprite hoverLikedSprite;
    [SerializeField] Sprite likedSprite, hoverUnLikedSprite, unlikedSprite;

    /// <summary>
    /// Tracks the like state now shown on the detail button, so a click can flip it.
    /// </summary>
    bool likeStatus;
    /// <summary>
    /// The onClick event of the list entry that opened the detail view. Each detail like click
    /// invokes it, so the entry runs its own like handling as well.
    /// </summary>
    UnityEvent onClicklikeButtonParentUI;

    public Button LikeButton => currentActiveDetailUI?.LikeButton;

    /// <summary>
    /// The list-entry overload sets this to null, so likes opened from that path run no story arc
    /// command.
    /// </summary>
    TG_SocialMediaStoriesDataSO storiesDataSo = null;

    void Start()
    {
        // Both panels start hidden and emptied until a story is opened.
        storiesDetailWithImageUI.CloseUI();
        storiesDetailWithoutImageUI.CloseUI();

        InitButton();
    }

    /// <summary>
    /// Registers one back action on both panels, so it works whichever panel is shown. With
    /// removeListener true, earlier listeners are cleared first; with false, this action is added
    /// to them.
    /// </summary>
    public void InitBackButton(System.Action action, bool removeListener = true)
    {
        storiesDetailWithImageUI.InitBackButton(action, removeListener);
        storiesDetailWithoutImageUI.InitBackButton(action, removeListener);
    }

    public void InitStoriesHyperUI(System.Action<string> action)
    {
        storiesDetailWithImageUI.InitStoriesHyperUI(action);
        storiesDetailWithoutImageUI.InitStoriesHyperUI(action);
    }

    public void SetStoriesDetailUI(TG_SocialMediaStoriesListUI storiesListUI)
    {
        storiesDataSo = null;
        // A sprite on the entry's image selects the image panel; no sprite selects the text-only
        // panel.
        if (storiesListUI.StoriesImage.sprite)
        {
            storiesDetailWithoutImageUI.CloseUI();
            storiesDetailWithImageUI.SetStoriesDetailUI(storiesListUI);
            // Making the panel the last sibling draws it on top of the other one.
            storiesDetailWithImageUI.transform.SetAsLastSibling();
            currentActiveDetailUI = storiesDetailWithImageUI;
        }
        else
        {
            storiesDetailWithImageUI.CloseUI();
            storiesDetailWithoutImageUI.SetStoriesDetailUI(storiesListUI);
            storiesDetailWithoutImageUI.transform.SetAsLastSibling();
            currentActiveDetailUI = storiesDetailWithoutImageUI;
        }
        onClicklikeButtonParentUI = storiesListUI.LikeButton.onClick;
        // This call must follow the currentActiveDetailUI assignment, because the like sprites are
        // written to that panel.
        SetLikeButtonStatus(storiesListUI.GetLikeStatus());
    }

    public void SetStoriesDetailUI(StoriesViewsHolder storiesViewsHolder, StoriesModel storiesModel)
    {
        storiesDataSo = storiesModel.storiesDataSo;
        if (storiesModel.StoriesSprite)
        {
            storiesDetailWithoutImageUI.CloseUI();
            storiesDetailWithImageUI.SetStoriesDetailUI(storiesModel);
            storiesDetailWithImageUI.transform.SetAsLastSibling();
            currentActiveDetailUI = storiesDetailWithImageUI;
            // Each panel has its own reply list, which is initialised and opened before replies
            // are added.
            socialMediaStoriesReplyListUI.Init();
            socialMediaStoriesReplyListUI.OpenTab();
            currentActiveReplyListUI = socialMediaStoriesReplyListUI;
        }
        else
        {
            storiesDetailWithImageUI.CloseUI();
            storiesDetailWithoutImageUI.SetStoriesDetailUI(storiesModel);
            storiesDetailWithoutImageUI.transform.SetAsLastSibling();
            currentActiveDetailUI = storiesDetailWithoutImageUI;
            socialMediaStoriesReplyListUI2.Init();
            socialMediaStoriesReplyListUI2.OpenTab();
            currentActiveReplyListUI = socialMediaStoriesReplyListUI2;
        }
        // Replies are added in their stored order to the reply list chosen above.
        if (storiesDataSo?.ReplySO != null)
        {
            for (int i = 0; i < storiesDataSo.ReplySO.Count; i++)
            {
                currentActiveReplyListUI.AddNewStoriesUI(storiesDataSo.ReplySO[i]);
            }
        }
        onClicklikeButtonParentUI = storiesViewsHolder.LikeButton.onClick;
        // When the status is true, this also pushes the story arc command with isPushLike true,
        // because storiesDataSo is already set.
        SetLikeButtonStatus(storiesModel.LikeStatus);

        // Story hashtags missing from the model are inserted at the front, one at a time. For
        // example, model [a] with data [b, c] becomes [c, b, a]. Tags already present are skipped,
        // so reopening a story adds no duplicates.
        if (storiesModel.hashtags != null && storiesDataSo.Hashtags != null)
        {
            for (int i = 0; i < storiesDataSo.Hashtags.Count; i++)
            {
                string hashtag = storiesDataSo.Hashtags[i];
                if (storiesModel.hashtags.IndexOf(hashtag) < 0)
                {
                    storiesModel.hashtags.Insert(0, hashtag);
                }
            }
        }
        // Reply hashtags are merged into the model the same way, each new tag going to the front.
        if (storiesModel.hashtags != null)
        {
            if (storiesDataSo?.ReplySO != null)
            {
                for (int i = 0; i < storiesDataSo.ReplySO.Count; i++)
                {
                    var replySO = storiesDataSo.ReplySO[i];
                    for (int j = 0; j < replySO.Hashtags.Count; j++)
                    {
                        string hashtag = replySO.Hashtags[j];
                        if (storiesModel.hashtags.IndexOf(hashtag) < 0)
                        {
                            storiesModel.hashtags.Insert(0, hashtag);
                        }
                    }
                }
            }
        }

        // Each time the detail opens, the story and every non-null reply run their arc command
        // with isPushLike false.
        storiesDataSo?.ExecuteStoryArcCommand(isPushLike: false);
        storiesDataSo?.ReplySO?.ForEach(reply => reply?.ExecuteStoryArcCommand(isPushLike: false));
        
        // Extra affection applies only when the story's post day key equals the current in-game
        // day.
        if (storiesDataSo?.Post_IngameDayKey == TG_Static.CurrentDay.ingameDayKey)
        {
            storiesDataSo?.ExecuteAdditionalAffection(TG_Static.CurrentDay.ingameDayKey);  
        }
    }

    /// <summary>
    /// This and the forwarders below pass controller input to the active reply list or panel. They
    /// do nothing while none has been recorded.
    /// </summary>
    public void ButtonInputDetail(bool isUp)
    {
        currentActiveReplyListUI?.ButtonInput(isUp);
    }

    public void AdjustScrollBarValueDetail(float value)
    {
        currentActiveReplyListUI?.AddActiveScrollbar(value);
    }

    /// <summary>
    /// With no argument, the scrollbar is set to 0.75.
    /// </summary>
    public void ResetScrollBarValueDetail(float value = 0.75f)
    {
        currentActiveReplyListUI?.SetActiveScrollbar(value);
    }

    public void ForcusHashtagStrings()
    {
        currentActiveDetailUI?.ForcusStoriesHyperUI();
    }

    public void ButtonInputStoriesHyperUI(bool isUp)
    {
        currentActiveDetailUI?.ButtonInputStoriesHyperUI(isUp);
    }

    public void ClickStoriesHyperUI()
    {
        currentActiveDetailUI?.ClickStoriesHyperUI();
    }

    /// <summary>
    /// Flips the local state first, then invokes the list entry's click so both views show the same
    /// state.
    /// </summary>
    private void OnClickDetailLikeButton()
    {
        SetLikeButtonStatus(!likeStatus);
        onClicklikeButtonParentUI?.Invoke();
    }

    /// <summary>
    /// True switches to the liked sprites and also runs the story arc command with isPushLike true.
    /// False only swaps the sprites.
    /// </summary>
    private void SetLikeButtonStatus(bool staus)
    {
        if (staus)
        {
            OnLikeStausTrue();
            storiesDataSo?.ExecuteStoryArcCommand(isPushLike: true);
        }
        else
        {
            OnLikeStausFalse();
        }
    }

    /// <summary>
    /// Fills each sprite state's hover sprite only if it is still empty. It then hooks
    /// OnClickDetailLikeButton onto the like buttons of both panels.
    /// </summary>
    void InitButton()
    {
        if (likeButtonState.highlightedSprite == null)
        {
            likeButtonState.highlightedSprite = hoverLikedSprite;
        }
        if (unLikeButtonState.highlightedSprite == null)
        {
            unLikeButtonState.highlightedSprite = hoverUnLikedSprite;
        }
        storiesDetailWithImageUI.InitLikeButton(OnClickDetailLikeButton);
        storiesDetailWithoutImageUI.InitLikeButton(OnClickDetailLikeButton);
    }

    /// <summary>
    /// Only highlightedSprite is assigned in these sprite states; their other sprites stay at the
    /// default.
    /// </summary>
    SpriteState likeButtonState;
    SpriteState unLikeButtonState;

    /// <summary>
    /// Puts likedSprite as the normal image and hoverLikedSprite as the hover image on the active
    /// panel's button.
    /// </summary>
    void SetLikedButtonState()
    {
        currentActiveDetailUI.SetButtonState(likeButtonState, likedSprite);
    }

    void SetUnLikedButtonState()
    {
        currentActiveDetailUI.SetButtonState(unLikeButtonState, unlikedSprite);
    }

    void OnLikeStausTrue()
    {
        likeStatus = true;
        SetLikedButtonState();
    }

    void OnLikeStausFalse()
    {
        likeStatus = false;
        SetUnLikedButtonState();
    }
}
