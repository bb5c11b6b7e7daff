/*
 * Builds a horizontal carousel with one episode button per game content data. The selected button
 * sits centered at full scale, and every other button sits at a shared left or right offset at
 * reduced scale. InitEpisodeButton fills the button list and must run before any selection or
 * arrow call. Clicking the centered button commits that episode and returns to the main menu.
 * Clicking another button, or using an arrow, moves the center and keeps arrow visibility in step
 * with the ends. currentButtonSelectIndex is the state that all of these share.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class TG_SwitchEpisodeUI : MonoBehaviour
{
    [Header("Animation Attributes")]
    [SerializeField]
    private float animationTime = 0.6f;

    [SerializeField]
    private float scale = 0.9f;

    /// <summary>
    /// Every button left of center shares -spacing, and every one right of center shares +spacing,
    /// so off-center buttons stack. Sibling order decides which of them is drawn on top.
    /// </summary>
    [SerializeField]
    private float spacing = 600 * 2;

    [SerializeField]
    private Transform episodeButtonParentPanel;

    [SerializeField]
    private GameObject episodeButtonPrefab;

    [SerializeField]
    public Button leftButton;

    [SerializeField]
    public Button rightButton;

    [SerializeField]
    private Button backEpisodeButton;

    [SerializeField]
    public GameObject switchEpisodeCanvasPanel;

    /// <summary>
    /// Kept in content-data order, so index i matches gameContentDatas[i].
    /// </summary>
    private List<TG_EpisodeButtonUI> episodeButtonUIs = new List<TG_EpisodeButtonUI>();
    public Image blackCoverPanel;

    private int currentButtonSelectIndex = 0;
    private int episodeButtonUIsCount;

    private bool initialized = false;

    /// <summary>
    /// Creates and positions each button instantly with duration 0, relative to the current
    /// episode, and then sets the arrows.
    /// </summary>
    public void InitEpisodeButton()
    {
        backEpisodeButton.onClick.AddListener(BackToMainMenu);
        leftButton.onClick.AddListener(LeftButtonOnClick);
        rightButton.onClick.AddListener(RightButtonOnClick);

        var gameContentDatas = TG_Static.gameContentDatas.Values.ToList();

        var indexCurrentGameContentDataScriptableObject = 0;
        // The loop runs from the last entry down, and the current index is found only when the
        // loop reaches it. For example, with 3 episodes and the current one at 1: i=2 compares
        // against the start value 0 and goes right, i=1 matches and is centered, and i=0 goes
        // left. If no key matches, index 0 is centered.
        for (int i = gameContentDatas.Count - 1; i >= 0; i--)
        {
            var instantiateEpisodeButtonUI = Instantiate(episodeButtonPrefab, episodeButtonParentPanel).GetComponent<TG_EpisodeButtonUI>();
            var gameContentDataScriptableObject = gameContentDatas[i];

            if (gameContentDataScriptableObject.key == TG_Static.currentContentData.key)
            {
                indexCurrentGameContentDataScriptableObject = i;
            }
            
            instantiateEpisodeButtonUI.gameObject.name = gameContentDataScriptableObject.contentName;
            // The copy gives each click lambda its own index instead of the shared loop variable.
            var indexButton = i;
            instantiateEpisodeButtonUI.AddButtonOnClick(()=>OnButtonClickEpisode(indexButton, gameContentDataScriptableObject));
            instantiateEpisodeButtonUI.SetContentUI(gameContentDataScriptableObject);
            
            if(i == indexCurrentGameContentDataScriptableObject)
            {
                AnimationGoingCenter(instantiateEpisodeButtonUI, 0);
            }
            else if(i > indexCurrentGameContentDataScriptableObject)
            {
                AnimationGoingRight(instantiateEpisodeButtonUI, 0);
            }
            else if(i < indexCurrentGameContentDataScriptableObject)
            {
                AnimationGoingLeft(instantiateEpisodeButtonUI, 0);
            }
            
            // Inserting at the front while counting down leaves the list in ascending order.
            episodeButtonUIs.Insert(0, instantiateEpisodeButtonUI);
        }

        currentButtonSelectIndex = indexCurrentGameContentDataScriptableObject;
        episodeButtonUIsCount = episodeButtonUIs.Count;
        
        // The left arrow is hidden at the first episode and the right arrow at the last.
        if (indexCurrentGameContentDataScriptableObject == 0)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(true);
        }
        else if (indexCurrentGameContentDataScriptableObject == episodeButtonUIsCount - 1)
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
        }

        initialized = true;
    }

    /// <summary>
    /// A click on the centered button fades in the black cover, stores that content data, updates
    /// the main menu background and leaves. A click on any other button only moves it to the
    /// center.
    /// </summary>
    private void OnButtonClickEpisode(int index, TG_GameContentDataScriptableObject contentDataScriptableObject)
    {
        if(currentButtonSelectIndex == index)
        {
            blackCoverPanel.gameObject.SetActive(true);
            blackCoverPanel.DOFade(1, 0.6f).SetEase(Ease.Linear); //auto disable on Back to main menu action.
            TG_Static.SetGameContentData(contentDataScriptableObject);
            TG_GenericSingelton<TG_MainMenuManager>.Instance.SetMainMenuBackground(contentDataScriptableObject);
            BackToMainMenu();
        }
        else
        {
            SetUIPosition(index);
        }
    }

    /// <summary>
    /// Sets the TWEENING state and asks the main menu to return. Once the cover's fade ends, both
    /// the episode panel and the cover are hidden.
    /// </summary>
    public void BackToMainMenu ()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        TG_GenericSingelton<TG_MainMenuManager>.Instance.BackToMainMenu();

        blackCoverPanel.gameObject.SetActive(true);
        // new Color() is (0,0,0,0), and DOFade changes only alpha, so the cover goes from
        // transparent to opaque black.
        blackCoverPanel.color = new Color();
        blackCoverPanel.DOFade(1, 0.6f).SetEase(Ease.Linear).OnComplete(()=>
        {
            switchEpisodeCanvasPanel.SetActive(false);
            blackCoverPanel.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Enters the SELECT_EPISODE state and gives focus to the centered button.
    /// </summary>
    public void SelectFirstButton()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.SELECT_EPISODE;
        episodeButtonUIs[currentButtonSelectIndex].SelectButton();
    }

    public void SelectCurrentButton()
    {
        episodeButtonUIs[currentButtonSelectIndex].SelectButton();
    }

    private void AnimationGoingCenter(TG_EpisodeButtonUI episodeButtonUI, float animationDuration)
    {
        var episodeRectTransform = episodeButtonUI.GetRectTransform();
        // DOComplete jumps any running tween to its end first, so the new move starts from a
        // settled position.
        episodeRectTransform.DOComplete();
        episodeRectTransform.DOLocalMoveX(0, animationDuration);
        episodeRectTransform.DOScale(1, animationDuration);
    }

    private void AnimationGoingLeft(TG_EpisodeButtonUI episodeButtonUI, float animationDuration)
    {
        var episodeRectTransform = episodeButtonUI.GetRectTransform();
        episodeRectTransform.DOComplete();
        episodeRectTransform.DOLocalMoveX(-spacing, animationDuration);
        episodeRectTransform.DOScale(scale, animationDuration);
    }

    private void AnimationGoingRight(TG_EpisodeButtonUI episodeButtonUI, float animationDuration)
    {
        var episodeRectTransform = episodeButtonUI.GetRectTransform();
        episodeRectTransform.DOComplete();
        episodeRectTransform.DOLocalMoveX(spacing, animationDuration);
        episodeRectTransform.DOScale(scale, animationDuration);
    }

    /// <summary>
    /// Steps one place toward index 0 and does nothing at the first episode.
    /// </summary>
    private void LeftButtonOnClick()
    {
        var indexSelect = currentButtonSelectIndex - 1;

        if(indexSelect >= 0)
        {
            SetUIPosition(indexSelect);

            SelectCurrentButton();
        }
    }

    private void RightButtonOnClick()
    {
        var indexSelect = currentButtonSelectIndex + 1;

        if (indexSelect < episodeButtonUIsCount)
        {
            SetUIPosition(indexSelect);

            SelectCurrentButton();
        }
    }

    /// <summary>
    /// Only the previously centered button and the target are animated. The arrows update from the
    /// target's position: an arrow is hidden when no index exists beyond the target on that side.
    /// When index equals the current index, only the sibling order changes.
    /// </summary>
    private void SetUIPosition(int index)
    {
        if(currentButtonSelectIndex < index)
        {
            //move left
            AnimationGoingLeft(episodeButtonUIs[currentButtonSelectIndex], animationTime);
            AnimationGoingCenter(episodeButtonUIs[index], animationTime);

            leftButton.gameObject.SetActive(true);
            if(index + 1 >= episodeButtonUIsCount)
            {
                rightButton.gameObject.SetActive(false);
            }
            else
            {
                rightButton.gameObject.SetActive(true);
            }
        }
        else if(currentButtonSelectIndex > index)
        {
            //move right
            AnimationGoingCenter(episodeButtonUIs[index], animationTime);
            AnimationGoingRight(episodeButtonUIs[currentButtonSelectIndex], animationTime);
            
            rightButton.gameObject.SetActive(true);
            if (index - 1 < 0)
            {
                leftButton.gameObject.SetActive(false);
            }
            else
            {
                leftButton.gameObject.SetActive(true);
            }
        }

        // Moving the target to the last sibling draws it over the stacked buttons.
        episodeButtonUIs[index].GetRectTransform().SetAsLastSibling();
        currentButtonSelectIndex = index;
    }

    /// <summary>
    /// Instantly centers index 0 and puts every other button on the right. Setting the last sibling
    /// while walking backward leaves lower indices drawn above higher ones, with index 0 on top.
    /// </summary>
    public void ResetUIPosition ()
    {
        for (int i = episodeButtonUIs.Count - 1; i >= 0; i--)
        {
            var thisButton = episodeButtonUIs[i];
            if (i == 0)
            {
                AnimationGoingCenter(thisButton, 0);    
            }
            else
            {
                AnimationGoingRight(thisButton, 0);
            }
            episodeButtonUIs[i].GetRectTransform().SetAsLastSibling();
        }
        
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(true);
        currentButtonSelectIndex = 0;
    }
}
