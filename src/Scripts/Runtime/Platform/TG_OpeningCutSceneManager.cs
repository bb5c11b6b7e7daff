/*
 * Plays the opening cutscene one panel at a time, driven by the inherited panel index. InitText
 * turns the localized term lists into one line array per panel and loads the credit strings. On
 * each DoCutscene call, earlier panels still on screen are covered by a black fade with the
 * current credit, then hidden. The current panel is then shown, the credit and black layer fade
 * out, and typing of its current dialogue line starts. Once index runs past the last panel, the
 * screen changes to the daily cutscene scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TG_OpeningCutSceneManager : TG_CutsceneManager
{
    [SerializeField]
    protected List<string> creditOpeningCutsceneList;

    [SerializeField]
    protected Text creditText;

    public override void InitText()
    {
        // Each inner list holds the localized lines of one panel, and the credit list is indexed
        // by panel.
        List<List<string>> cutsceneTermLists = TG_Static.localizer.OpeningCutsceneLocalization();
        creditOpeningCutsceneList = TG_Static.localizer.CreditOpeningCutsceneLocalization();

        cutsceneTextList = new List<string[]>();
        // Holds the line count of each panel; for example, a panel with 3 lines stores 3.
        dialogueCutsceneLength = new int[cutsceneItemUI.Length];

        for (int i = 0; i < cutsceneTermLists.Count; i++)
        {
            cutsceneTextList.Add(cutsceneTermLists[i].ToArray());
            dialogueCutsceneLength[i] = this.cutsceneTextList[i].Length;
        }
    }

    public override IEnumerator DoCutscene()
    {
        // index is the current panel; when it reaches the panel count, the else branch changes
        // scene instead.
        if (index < cutsceneItemUI.Length)
        {
            isRunning = true;
            dialogueText.text = string.Empty;
            creditText.text = GetCreditOpeningText(index);
            nextPointerImage.gameObject.SetActive(false);

            // For each earlier panel still showing, the black layer fades in over 1 s, then the
            // credit fades in over 0.3 s, and only then is the panel hidden behind them.
            for (int i = 0; i < index; i++)
            {
                if (cutsceneItemUI[i].gameObject.activeSelf)
                {
                    yield return blackLayerImageCanvasGroup.DOFade(1, 1).WaitForCompletion();
                    yield return creditText.DOFade(1, 0.3f).WaitForCompletion();

                    cutsceneItemUI[i].Hide();
                }
            }

            // A panel that is already visible skips the show and fade sequence, so a repeated call
            // at the same index only restarts its dialogue line.
            if (!cutsceneItemUI[index].gameObject.activeSelf)
            {
                cutsceneItemUI[index].Show();

                // The credit stays up for 2.1 s after the panel appears, then the credit and then
                // the black layer fade out in that order.
                yield return new WaitForSeconds(2.1f);
                yield return creditText.DOFade(0, 0.3f).WaitForCompletion();
                yield return blackLayerImageCanvasGroup.DOFade(0, 1).WaitForCompletion();
            }

            SetDialogueText();
        }
        else
        {
            TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_DAILYCUTSCENE_SCENE, false, false, false, false);
        }
    }

    public override void SetDialogueText()
    {
        string[] dialogueList = this.cutsceneTextList[index];

        isTyping = true;
        // Stopping the previous typing coroutine keeps two from writing to the dialogue text at
        // once; currentWholeText is the line DisplayText types out.
        if (displayTextCoroutine != null) StopCoroutine(displayTextCoroutine);
        currentWholeText = dialogueList[dialogueCutsceneIndex];
        displayTextCoroutine = StartCoroutine(DisplayText());
    }

    private string GetCreditOpeningText(int index)
    {
        // Any index outside the credit list gives empty text, so panels without a credit show
        // none.
        string text = "";
        if (index >= 0 && index < creditOpeningCutsceneList.Count)
        {
            text = creditOpeningCutsceneList[index];
        }
        return text;
    }

}
