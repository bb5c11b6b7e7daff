/*
 * Fills the calendar's last-played section from the current chapter's quick save, and blinks its
 * cursor image. InitLastPlayInformation looks up the chapter in the profile by
 * TG_Static.currentContentData.key. It then writes the day number, the localized date, the clock
 * and the preview sprite, or blanks the texts when there is no quick save. The blink is two
 * coroutines that start each other: FadeOutButton waits 0.9 s and hides the cursor, then starts
 * FadeInButton, which waits 0.9 s and shows it. The cursor keeps toggling until
 * StopBlinkingButtons stops the coroutines held in the two fields.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

using UnityEngine.UI;



public class TG_CalendarLastPlayedDataUI : MonoBehaviour, IBlinkable

{

    public Text lastPlayedText;

    public Text dayNumberText;

    public Text dayText;

    public Text clockText;

    public Image cursorImage;

    public Image baseLine;

    public Button continueButton;

    public Transform characterPictureContainer;

    public Coroutine fadeInCoroutine = null;

    public Coroutine fadeOutCoroutine = null;

    public Image quickLoadPreviewImage;



    /// <summary>
    /// IBlinkable access goes straight to cursorImage, so assigning it changes which image the
    /// blink coroutines fade.
    /// </summary>
    public Image BlinkableImage { get { return cursorImage; } set { cursorImage = value; } }



    public IEnumerator FadeInButton()

    {

        yield return new WaitForSeconds(0.9f);



        cursorImage.DOFade(1f, 0.0f).SetEase(Ease.Linear).OnComplete(() =>

        {

        }).WaitForCompletion();



        fadeOutCoroutine =  StartCoroutine(FadeOutButton());

        StopCoroutine(fadeInCoroutine);

    }



    public IEnumerator FadeOutButton()

    {

        yield return new WaitForSeconds(0.9f);

        cursorImage.DOFade(0f, 0.0f).SetEase(Ease.Linear).OnComplete(() =>

        {

        }).WaitForCompletion();



        fadeInCoroutine = StartCoroutine(FadeInButton());

        StopCoroutine(fadeOutCoroutine);

    }



    /// <summary>
    /// Shows the cursor at once, because a zero-duration fade is an instant alpha set. It starts
    /// the cycle with the fade-out half, so the first change comes 0.9 s later.
    /// </summary>
    public void StartBlinkingButtons()

    {

        cursorImage.DOFade(1f, 0.0f).SetEase(Ease.Linear);

        fadeOutCoroutine = StartCoroutine(FadeOutButton());

    }



    /// <summary>
    /// Leaves the cursor hidden at alpha 0 and stops each stored half of the cycle that is not
    /// null.
    /// </summary>
    public void StopBlinkingButtons()

    {

        cursorImage.DOFade(0f, 0.0f).SetEase(Ease.Linear);



        if (fadeInCoroutine != null)

            StopCoroutine(fadeInCoroutine);



        if (fadeOutCoroutine != null)

            StopCoroutine(fadeOutCoroutine);

    }



    public void InitLastPlayInformation()

    {

        string key = TG_Static.currentContentData.key;

        TG_SpecificChapterProfileData spesificChapterData = TG_Static.profileData.GetSpecificChapterData(key);



        if (spesificChapterData.QuickSaveData != null)

        {

            TG_SaveStateData stateData = spesificChapterData.QuickSaveData;

            DateTime currentTime = TG_Static.ConvertStringToDateTime(stateData.SaveTime);



            // The localized template carries [YEAR], [MONTH] and [DAY] tokens, and the numbers go
            // in without padding, so day 5 of month 3 gives "5" and "3", not "05" and "03". Any
            // [ORDINAL] token is dropped.
            string shortDate = TG_Static.GetShortDateFormatLocalization();

            shortDate = shortDate.Replace("[YEAR]", currentTime.Year.ToString());

            shortDate = shortDate.Replace("[MONTH]", currentTime.Month.ToString());

            shortDate = shortDate.Replace("[DAY]", currentTime.Day.ToString());

            shortDate = shortDate.Replace("[ORDINAL]", "");



            TG_ScriptableDailyData dailyData = TG_Static.GetScriptableDailyData(stateData.CurrentDay);



            dayNumberText.text = TG_Static.GetDayNumberFormatLocalization(dailyData.day);

            dayText.text = shortDate;

            // Uses a 12-hour clock with an AM/PM designator, so a save at 14:05:09 shows as
            // "02:05:09 PM" in an English culture.
            clockText.text = currentTime.ToString("hh:mm:ss tt");



            quickLoadPreviewImage.sprite = stateData.PreviewSaveStateSprite;

            quickLoadPreviewImage.gameObject.SetActive(true);

        }

        else

        {

            dayNumberText.text = "";

            dayText.text = "";

            clockText.text = "";

        }

    }



    /// <summary>
    /// Expects the current chapter to have a quick save, because it reads QuickSaveData directly.
    /// </summary>
    public Sprite GetLastPlayedPreviewSprite()

    {

        string key = TG_Static.currentContentData.key;

        TG_SpecificChapterProfileData spesificChapterData = TG_Static.profileData.GetSpecificChapterData(key);



        TG_SaveStateData stateData = spesificChapterData.QuickSaveData;

        return stateData.PreviewSaveStateSprite;

    }

}
