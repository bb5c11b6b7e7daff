/*
 * Drives an opening cutscene made of picture panels, each with several dialogue lines. Start
 * launches DoCutscene for the first panel. After that, the per-frame InputDetector (run through
 * UpdateFunctionManager from Update) handles presses. A press either skips the typing to the full
 * line or calls CheckIndexCutscene, which moves the line or panel counters forward and restarts
 * DoCutscene. The flags isRunning and isTyping are the shared state that decides what a press
 * does. Once every panel has been used, DoCutscene changes to the daily cutscene scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InControl;

public class TG_CutsceneManager : TG_BaseUpdateManager<TG_CutsceneManager>
{
    #region Variable

    [SerializeField]
    protected ItemOpeningCutsceneUI[] cutsceneItemUI;

    [SerializeField]
    [TextArea]
    protected List<string[]> cutsceneTextList;

    [SerializeField]
    protected TextMeshProUGUI dialogueText;

    [SerializeField]
    protected Image nextPointerImage;
    
    [SerializeField]
    protected CanvasGroup blackLayerImageCanvasGroup;

    [SerializeField]
    protected AudioClip textBeep;

    /// <summary>
    /// index picks the panel in cutsceneItemUI, while dialogueCutsceneIndex counts the lines shown
    /// on that panel, bounded by dialogueCutsceneLength[index].
    /// </summary>
    protected int index;
    protected int dialogueCutsceneIndex;
    protected int[] dialogueCutsceneLength;

    /// <summary>
    /// isRunning is true while a panel transition or typing is in progress and blocks advancing;
    /// isTyping marks that a press should complete the current line instead.
    /// </summary>
    protected bool isRunning;
    protected bool isTyping;

    protected string currentWholeText;

    protected Coroutine displayTextCoroutine;

    protected InControlInputModule inControlInputModule;
    #endregion

    #region Unity Event
    public override void Awake()
    {
        // If this check fails, base.Awake and the update delegate are both skipped, so Update
        // invokes nothing.
        if (!TG_Static.CheckInitialized()) return;
        base.Awake();
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayOpeningCutsceneBGM();

        InitText();

        UpdateFunctionManager = new UpdateFunction(InputDetector);
        inControlInputModule = TG_GenericSingelton<TG_ControllerInputManager>.Instance.inControlInputModule;

        // All panels start hidden so that the activeSelf checks in DoCutscene and its Show on the
        // first panel begin from a known state.
        for (int i = 0; i < cutsceneItemUI.Length; i++)
        {
            cutsceneItemUI[i].Hide();
        }
    }

    private void Start()
    {
        index = 0;
        dialogueCutsceneIndex = 0;
        // The black layer is switched on here so DoCutscene can fade it in and out between panels.
        blackLayerImageCanvasGroup.gameObject.SetActive(true);
        StartCoroutine(DoCutscene());
    }

    private void Update()
    {
        UpdateFunctionManager?.Invoke(Time.deltaTime);
    }
    #endregion

    #region InControlInputModule

    /// <summary>
    /// Detects input for interacting with dialogues and moving to the next screen.
    /// </summary>
    public virtual void InputDetector(float elapsedTime)
    {
        if (inControlInputModule.SubmitAction.WasPressed || InputUtils.GetMouseButtonDown(InputUtils.MouseButton.LeftButton))
        {
            // A press while nothing is running advances the cutscene; the return stops the same
            // press from also reaching the skip branch below.
            if (!isRunning)
            {
                CheckIndexCutscene();
                return;
            }
        }

        if (inControlInputModule.SubmitAction.WasPressed || InputUtils.GetMouseButtonDown(InputUtils.MouseButton.LeftButton))
        {
            // Skipping stops the typing coroutine and writes currentWholeText at once, leaving the
            // same end state DisplayText reaches on its own.
            if (isRunning && isTyping)
            {
                if (displayTextCoroutine != null)
                {
                    StopCoroutine(displayTextCoroutine);
                    displayTextCoroutine = null;
                }

                dialogueText.text = currentWholeText;
                nextPointerImage.gameObject.SetActive(true);
                isRunning = false;
                isTyping = false;
            }
        }
    }

    #endregion

    #region Text
    /// <summary>
    /// Sets the dialogue text UI with the current whole text.
    /// </summary>
    public virtual void SetDialogueText()
    {
        
    }

    public virtual void InitText()
    {
            
    }
    #endregion

    #region Function

    /// <summary>
    /// Checks the current index and dialogue cutscene index to determine the next step in the cutscene.
    /// </summary>
    public virtual void CheckIndexCutscene()
    {
        if (index < cutsceneItemUI.Length)
        {
            // Example: with dialogueCutsceneLength[index] = 3, presses move dialogueCutsceneIndex
            // from 0 to 1 to 2. The next press sees 2 >= 2, so the panel index advances and the
            // line count resets to 0. If index then equals the array length, DoCutscene takes its
            // scene-change branch.
            if (dialogueCutsceneIndex >= dialogueCutsceneLength[index] - 1)
            {
                index += 1;
                dialogueCutsceneIndex = 0;
            }
            else
            {
                dialogueCutsceneIndex += 1;
            }

            
            StartCoroutine(DoCutscene());
        }
    }

    #endregion

    #region IEnumerator


    public virtual IEnumerator DoCutscene()
    {
        if (index < cutsceneItemUI.Length)
        {
            isRunning = true;
            dialogueText.text = "";
            nextPointerImage.gameObject.SetActive(false);
            // Any earlier panel still visible is covered by fading the black layer to opaque over
            // one second, then hidden after a 0.6 second pause.
            for (int i = 0; i < index; i++)
            {
                if (cutsceneItemUI[i].gameObject.activeSelf)
                {
                    yield return blackLayerImageCanvasGroup.DOFade(1, 1f).WaitForCompletion();
                    yield return new WaitForSeconds(0.6f);
                    cutsceneItemUI[i].Hide();
                }
            }


            // The current panel is revealed under the black layer, then the layer fades back out;
            // when the panel is already showing for a later line, no fade happens.
            if (!cutsceneItemUI[index].gameObject.activeSelf)
            {
                cutsceneItemUI[index].Show();
                yield return new WaitForSeconds(0.6f);
                yield return blackLayerImageCanvasGroup.DOFade(0, 1f).WaitForCompletion();
            }

            SetDialogueText();
        }
        else
        {
            TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_DAILYCUTSCENE_SCENE, false,false, false, false, 0.6f, 0.3f, 0.5f);
        }
    }

    public virtual IEnumerator DisplayText()
    {
        string textToDisplay = currentWholeText;
        // Characters are appended one at a time with a beep each, 0.06 seconds apart, so a
        // 20-character line takes about 1.2 seconds.
        for (int i = 0; i < textToDisplay.Length; i++)
        {
            char currentCharacter = textToDisplay[i];
            dialogueText.text += currentCharacter; // Append the current character to the dialogue text
            TG_GenericSingelton<TG_AudioManager>.Instance.PlaySfx(textBeep);
            yield return new WaitForSeconds(0.06f); // Adjust the delay between characters as needed
        }
        nextPointerImage.gameObject.SetActive(true);
        isRunning = false;
        isTyping = false;
    }
    #endregion
}
