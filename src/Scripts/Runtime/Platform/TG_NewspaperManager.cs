/*
 * Builds the current day's newspaper from its content data, using the day's own layout or a random
 * template, filling its text through the localizer and then animating it in. GenerateNewspaper
 * first switches the game to the TWINNING state; when display is turned off or the day has no
 * content, it asks the save/load manager to hide the newspaper instead. HideAllNewspapers
 * deactivates every template and any instance already built.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using System;

public class TG_NewspaperManager : MonoBehaviour
{
    public Transform newspaperParent;
    public TG_NewspaperContent newspaperObj;
    public TG_NewspaperApp newspaperApp;
    public List<TG_NewspaperContent> newspaperTemplates = new List<TG_NewspaperContent>();
    public bool activeNewspaperDisplay;
    private readonly int DEFAULT_NEWS_DAY = 2;

    public void Initialize()
    {
        HideAllNewspapers();
    }

    public void HideAllNewspapers()
    {
        for (int i = 0; i < newspaperTemplates.Count; i++) newspaperTemplates[i].gameObject.SetActive(false);
        if (newspaperObj != null) newspaperObj.gameObject.SetActive(false);
    }

    public void GenerateNewspaper()
    {
        TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(GameState.TWINNING);
        TG_ScriptableDailyData currentDay = TG_Static.CurrentDay;
        NewspaperContentData newspaperContentData = currentDay.GetNewspaperContentData();
        if (newspaperContentData != null)
        {
            TG_NewspaperContent newspaperTwinObj = newspaperContentData.newspaperLayout;
            if (newspaperTwinObj == null)
            {
                // Random.Range with ints excludes the upper bound, so three templates give index
                // 0, 1 or 2.
                int random = UnityEngine.Random.Range(0, newspaperTemplates.Count);
                newspaperTwinObj = this.newspaperTemplates[random];
            }

            newspaperObj = Instantiate(newspaperTwinObj, newspaperParent);
            newspaperObj.newspaperIllustration.sprite = newspaperContentData.newspaperImage;
            // A day without an image turns the illustration component off.
            if (newspaperObj.newspaperIllustration.sprite == null)
            {
                newspaperObj.newspaperIllustration.enabled = false;
            }
            newspaperObj.mainHeadline.text = TG_Static.localizer.NewsLocalization(newspaperContentData.headlineNewsTerms);
            newspaperObj.bigNews.text = TG_Static.localizer.NewsLocalization(newspaperContentData.bigNewsTerms);
            newspaperObj.smallNews.text = TG_Static.localizer.NewsLocalization(newspaperContentData.smallNewsTerms);
            newspaperObj.dateText.text = TG_Static.GetLongDateWithDay(currentDay.InGameDateTime, ", ");
        }

        // The else branch can rely on newspaperObj, since it was just built whenever content
        // exists.
        if (!activeNewspaperDisplay || newspaperContentData == null)
        {
            TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.HideNewspaper();
        }
        else
        {
            newspaperObj.Init();
            newspaperObj.gameObject.SetActive(true);
            StartCoroutine(TweenNewspaper(newspaperObj));
        }
    }

    private IEnumerator TweenNewspaper(TG_NewspaperContent newspaper)
    {
        // Holds the animation until the loading transition finishes.
        yield return new WaitWhile(() => TG_GenericSingelton<TG_ChangeScreen>.Instance.onLoadingTransition == true);
        yield return StartCoroutine(newspaper.DoAnimateNewsPaper());
    }

    public bool IsNewspaperActive()
    {
        // Unity's bool conversion also treats a destroyed instance as missing.
        return newspaperObj && newspaperObj.gameObject.activeSelf;
    }

}
