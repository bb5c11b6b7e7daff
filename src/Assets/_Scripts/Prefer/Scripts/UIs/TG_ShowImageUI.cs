/*
 * Shows a sprite that fades in over 0.6 seconds. With no description, the image holds for a time
 * or until input and then fades out. With a description, a Fungus SayDialog shows the text, and
 * the fade-out starts when the dialog finishes. In both cases the caller's onComplete runs only
 * after the fade-out ends. Only the latest show request keeps a running coroutine.
 */
using System.Collections;
using Fungus;
using InControl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_ShowImageUI : MonoBehaviour
{
    [SerializeField]
    private GameObject imageGameObject;

    [SerializeField]
    private SayDialog sayDialog;

    [SerializeField]
    private RectTransform imagePanel;

    [SerializeField]
    private Image image;

    /// <summary>
    /// Handle of the running show coroutine. Each ShowImage stops it first, so an older sequence
    /// cannot keep driving the image.
    /// </summary>
    private Coroutine doShowImageCorutine = null;

    [SerializeField]
    private Color _colorTextTitle = new Color32(255, 255, 174, 255);

    /// <summary>
    /// The RGB stays white in both colors, so fading the alpha reveals the sprite's own colors.
    /// </summary>
    private readonly Color zeroAlpha = new Color(1, 1, 1, 0);
    private readonly Color oneAlpha = new Color(1, 1, 1, 1); 

    /// <summary>
    /// Seconds that DoWaitingInput waits when input isn't required. Each ShowImage call sets it.
    /// </summary>
    private float _waitTime;

    private TG_ControllerInputManager controllerInputManager;
    private TG_DialogueManager _dialogueManager;

    private void Start()
    {
        if (controllerInputManager == null)
        {
            controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
        }

        if (_dialogueManager == null)
        {
            _dialogueManager = TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager;
        }
        
        imageGameObject?.SetActive(false);
        sayDialog.NameText.color = _colorTextTitle;
    }

    /// <summary>
    /// In this overload the flowchart's custom tags are normalized in the description before it is
    /// said. When auto-dialog is on, waitForInput is forced to false so the dialog advances on its
    /// own.
    /// </summary>
    public void ShowImage (Flowchart flowchart, Sprite showSprite, string titleText, string showTextDialogueDescription, float waitTimer, bool waitForInput, System.Action onComplete)
    {
        if(doShowImageCorutine !=null)
        {
            StopCoroutine(doShowImageCorutine);
            doShowImageCorutine = null;
        }

        var newWaitForInput = waitForInput;

        if (_dialogueManager.autoDialog)
        {
            newWaitForInput = false;
        }
        
        _waitTime = waitTimer;

        SetImageUI(showSprite);
        
        // Without a description the panel is placed at y 0. With one it is placed at y 100. The
        // show coroutine starts from the zero-length move's completion callback.
        if(string.IsNullOrWhiteSpace(showTextDialogueDescription))
        {
            imagePanel.DOAnchorPosY(0, 0).OnComplete(() =>
            {
                doShowImageCorutine = StartCoroutine(DoShowImageWithoutText(newWaitForInput, onComplete));
            });
        }
        else
        {
            imagePanel.DOAnchorPosY(100, 0).OnComplete(() =>
            {
                doShowImageCorutine = StartCoroutine(DoShowImageWithText(()=>
                {
                    var normalizeText = NormalizeText(flowchart, showTextDialogueDescription);

                    sayDialog.SetActive(true);
                    sayDialog.SetCharacterName(titleText, _colorTextTitle);

                    // The name label is hidden when the title is empty or only whitespace.
                    sayDialog.NameText.gameObject.SetActive(!string.IsNullOrWhiteSpace(titleText));
                    sayDialog.Say(normalizeText, true, newWaitForInput, true, true, false, null, () =>
                    {
                        HideImage(onComplete);
                    }); //รอการคลิก หรือ รอ นับเวลา ถ้าไม่ให้สิ่นสุด ให้ set ที่ส่งในพารามิเตอร์ก์ชั่นนี้
                }));
            });
        }
    }
    
    /// <summary>
    /// This overload says the text as given, uses waitForInput even in auto-dialog mode, and scales
    /// the sprite's native size by customScale.
    /// </summary>
    public void ShowImage (Sprite showSprite, string titleText, string showTextDialogueDescription, float waitTimer, bool waitForInput, System.Action onComplete, float customScale = 3f)
    {
        if(doShowImageCorutine !=null)
        {
            StopCoroutine(doShowImageCorutine);
            doShowImageCorutine = null;
        }
        
        _waitTime = waitTimer;

        SetImageUI(showSprite, customScale);
        
        if(string.IsNullOrWhiteSpace(showTextDialogueDescription))
        {
            imagePanel.DOAnchorPosY(0, 0).OnComplete(() =>
            {
                doShowImageCorutine = StartCoroutine(DoShowImageWithoutText(waitForInput, onComplete));
            });
        }
        else
        {
            imagePanel.DOAnchorPosY(100, 0).OnComplete(() =>
            {
                doShowImageCorutine = StartCoroutine(DoShowImageWithText(()=>
                {
                    sayDialog.SetActive(true);
                    sayDialog.SetCharacterName(titleText, _colorTextTitle);

                    sayDialog.NameText.gameObject.SetActive(!string.IsNullOrWhiteSpace(titleText));
                    sayDialog.Say(showTextDialogueDescription, true, waitForInput, true, true, false, null, () =>
                    {
                        HideImage(onComplete);
                    }); //รอการคลิก หรือ รอ นับเวลา ถ้าไม่ให้สิ่นสุด ให้ set ที่ส่งในพารามิเตอร์ก์ชั่นนี้     
                }));
            });
        }
    }

    /// <summary>
    /// The image starts fully transparent so that the later DOFade(1) acts as the fade-in. Its size
    /// is the native size times customScale; for example, a 100x50 sprite at scale 3 becomes
    /// 300x150.
    /// </summary>
    private void SetImageUI (Sprite showSpite, float customScale = 3f)
    {
        image.sprite = showSpite;
        image.color = zeroAlpha;
        image.preserveAspect = true;
        image.SetNativeSize();
        image.rectTransform.sizeDelta *= customScale;
        imageGameObject.SetActive(true);
    }

    private string NormalizeText(Flowchart flowchart, string displayText)
    {
        return FungusCustomTagDialogueNormalize.NormalizeText(flowchart, displayText);
    }

    /// <summary>
    /// Fades in over 0.6 seconds, holds as DoWaitingInput decides, then hands off to HideImage.
    /// </summary>
    IEnumerator DoShowImageWithoutText (bool waitInput, System.Action onComplete)
    {
        yield return image.DOFade(1, 0.6f).WaitForCompletion();

        yield return StartCoroutine(DoWaitingInput(waitInput));

        HideImage(onComplete);
    }

    /// <summary>
    /// Here onComplete is the dialog setup, and it runs once the 0.6-second fade-in has ended.
    /// </summary>
    IEnumerator DoShowImageWithText (System.Action onComplete)
    {
        yield return image.DOFade(1, 0.6f).WaitForCompletion();
        onComplete?.Invoke();
    }

    /// <summary>
    /// The image object is deactivated only after the 0.6-second fade-out ends, and then the
    /// caller's callback runs.
    /// </summary>
    private void HideImage (System.Action onComplete)
    {
        image.DOFade(0, 0.6f).OnComplete(() =>
        {
            imageGameObject.SetActive(false);
            onComplete?.Invoke();
        });
    }

    /// <summary>
    /// When waitInput is set, it polls once per frame until the left mouse button or the
    /// controller's submit action is detected. Otherwise it waits _waitTime seconds.
    /// </summary>
    IEnumerator DoWaitingInput (bool waitInput)
    {
        if (waitInput)
        {
            while(true)
            {
                if(InputUtils.GetMouseButton(InputUtils.MouseButton.Left) || controllerInputManager.inControlInputModule.SubmitAction.WasPressed)
                {
                    break;
                }

                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(_waitTime);
        }
    }
}
