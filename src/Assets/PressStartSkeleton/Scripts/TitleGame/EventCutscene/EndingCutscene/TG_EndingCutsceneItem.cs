/*
 * Plays an array of ending cutscene assets one after another. InitContent hides both credit texts
 * by zeroing their alpha, resets the index and starts the chain. Each SetNextContent call shows
 * the next asset's localized credit lines and spawns a fresh image panel. It then starts that
 * asset's StartAction coroutine with a callback that calls SetNextContent again, so an asset runs
 * only after the previous one invokes its callback. Once the index reaches the cached length, the
 * caller's onComplete is invoked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TG_EndingCutsceneItem : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public TG_EndingCutsceneItemImage imagePanelPrefab;
    public Transform contentPanel;
    public TextMeshProUGUI creditsText;
    public TextMeshProUGUI credits2Text;
    public List<TG_EndingCutsceneItemImage> endingCutsceneItemImage;
    public TG_EndingCutsceneItemImage currentEndingCutsceneItemImage;
    [Header("Skip Attribute Helper")] public int currentIndex;
    public string[] currentDialogue;
    public TG_EndingCutsceneScriptableObject currentEndingCutsceneSO;
    Action curruntOnComplete;
    int scriptableStoryArcDataLength;
    Coroutine currentCorutine;
    /// <summary>
    /// Original credit text colour; its RGB is reused for both texts with alpha set to 0.
    /// </summary>
    Color textColor;
    public void InitContent(TG_EndingCutsceneScriptableObject[] scriptableStoryArcData, Action onComplete)
    {
        textColor = creditsText.color;
        creditsText.color = new Color(textColor.r, textColor.g, textColor.b, 0);
        credits2Text.color = new Color(textColor.r, textColor.g, textColor.b, 0);
        currentIndex = 0;
        // Cached length that SetNextContent compares against, so InitContent must run before the
        // chain starts.
        scriptableStoryArcDataLength = scriptableStoryArcData.Length;
        SetNextContent(scriptableStoryArcData, onComplete);
    }


    public void UpdateFunction(float elapsedTime)
    {
    }


    public void SetNextContent(TG_EndingCutsceneScriptableObject[] scriptableStoryArcData, Action onComplete)
    {
        if (currentIndex < scriptableStoryArcDataLength)
        {
            // Each asset receives this closure, and calling it advances the chain with the same
            // array and final callback.
            curruntOnComplete = () =>
            {
                SetNextContent(scriptableStoryArcData, onComplete);
            };
            currentEndingCutsceneSO = scriptableStoryArcData[currentIndex];
            CreateEndingImage(currentEndingCutsceneSO);
            StartCoroutine(currentEndingCutsceneSO.StartAction(this, curruntOnComplete));
            // Advanced after starting, so while an asset runs currentIndex already points at the
            // next one.
            currentIndex++;
        }
        else
        {
            onComplete?.Invoke();
        }
    }

    private void CreateEndingImage(TG_EndingCutsceneScriptableObject scriptableStoryArcData)
    {
        currentDialogue = scriptableStoryArcData.GetCreditText();
        // Prefixes the first two entries of GetCreditText with "credit/" as localization keys, so
        // the array needs at least two entries.
        creditsText.text = TG_Static.localizer.DirectLocalization("credit/" + currentDialogue[0]);
        credits2Text.text = TG_Static.localizer.DirectLocalization("credit/" + currentDialogue[1]);
        currentEndingCutsceneItemImage = Instantiate(imagePanelPrefab, contentPanel);
        // Every spawned panel is kept in the list; none are removed here.
        endingCutsceneItemImage.Add(currentEndingCutsceneItemImage);
        // The good image starts fully transparent.
        currentEndingCutsceneItemImage.endingGoodImage.color = new Color(1, 1, 1, 0);
    }
}
