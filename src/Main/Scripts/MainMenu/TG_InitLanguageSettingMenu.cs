/*
 * Runs the first language-selection screen. InitLanguageSelectUI reads the shared language list,
 * shows the panel and wires the previous and next buttons to a wrap-around index. Each step
 * switches the localizer to the chosen language and refreshes the flag image.
 * SelectButtonLanguageInit adds a confirm handler that moves the game state to TWEENING, runs the
 * given action, then clears the UI selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_InitLanguageSettingMenu : MonoBehaviour
{
    [SerializeField] public Button selectLanguageButton;
    [SerializeField] public Button previousLanguageButton;
    [SerializeField] public Button nextLanguageButton;

    [SerializeField] private GameObject selectLanguagePanel;
    [SerializeField] private Image flagImage;
    
    [SerializeField] private GameObject loadingCanvas;
    [SerializeField] private GameObject langugagePanel;

    private int languageCount;
    private int currentIndexSelected;
    private List<string> languageList;

    public void SelectButtonLanguageInit(System.Action action)
    {
        selectLanguageButton.onClick.AddListener(delegate
        {
            TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);
            action();
            // Clearing the selected object leaves no UI element focused after confirming.
            EventSystem.current.SetSelectedGameObject(null);
        });
    }

    public void InitLanguageSelectUI()
    {
        languageList = TG_Static.languageList;
        languageCount = languageList.Count;
        // The selection always starts at the first language in the list.
        currentIndexSelected = 0;

        loadingCanvas.SetActive(false);
        langugagePanel.SetActive(true);

        nextLanguageButton.onClick.AddListener(delegate
        {
            ChangeLanguage(true);
        });

        previousLanguageButton.onClick.AddListener(delegate
        {
            ChangeLanguage(false);
        });

        RefreshLanguageUI();
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.INIT_SCREEN);
    }

    private void ChangeLanguage(bool plus)
    {
        if (plus)
        {
            currentIndexSelected++;
            // With three languages, stepping forward from index 2 wraps to 0, and stepping back
            // from 0 wraps to 2.
            if (currentIndexSelected >= languageCount)
            {
                currentIndexSelected = 0;
            }
        }
        else
        {
            currentIndexSelected--;
            if (currentIndexSelected < 0)
            {
                currentIndexSelected = languageCount - 1;
            }
        }
        // The language changes as soon as the index moves, not on confirm.
        TG_Static.localizer.ChangeLanguage(languageList[currentIndexSelected]);
        RefreshLanguageUI();
    }

    private void RefreshLanguageUI()
    {
        StartCoroutine(RefreshLanguageUICorutine());
    }

    IEnumerator RefreshLanguageUICorutine()
    {
        Sprite flagSprite = null;
        
        // When no flag sprite is registered for the language, flagSprite stays null and the flag
        // image is hidden.
        TG_Static.flagImageList.TryGetValue(languageList[currentIndexSelected], out flagSprite);
        if (flagSprite)
        {
            flagImage.sprite = flagSprite;
            flagImage.preserveAspect = true;
            flagImage.gameObject.SetActive(true);
        }
        else
        {
            flagImage.gameObject.SetActive(false);
        }

        // Deactivating and reactivating the panel runs its OnDisable and OnEnable again. This
        // happens once right away and once more after the next fixed-update step.
        selectLanguagePanel.gameObject.SetActive(false);
        selectLanguagePanel.gameObject.SetActive(true);

        yield return new WaitForFixedUpdate();

        selectLanguagePanel.gameObject.SetActive(false);
        selectLanguagePanel.gameObject.SetActive(true);
    }
}
