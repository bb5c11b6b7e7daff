/*
 * Drives a button that toggles the auto-dialogue setting and shows an on or off sprite to match
 * it. Init wires the click handler, subscribes to setting changes from the options UI manager and
 * records the starting local position, so it must run before clicks or ResetPosition.
 */
using DG.Tweening;
using UnityEngine;

public class TG_AutoDialogueButton : TG_Button
{
    [SerializeField] private CanvasGroup _canvasGroup;

    [SerializeField] private Sprite autoDialogueOn;
    [SerializeField] private Sprite autoDialogueOff;

    private TG_GameManager gameManager;

    private Vector3 initPos;

    public override void Init()
    {
        base.Init();
        AddButtonOnClick(OnClickAutoDialogueButton);
        // Reads only the static user settings, so it can run before gameManager is fetched.
        UpdateAutoDialogueSprite();

        if (gameManager == null)
        {
            gameManager = TG_GenericSingelton<TG_GameManager>.Instance;
        }
        gameManager.optionsUIManager.AddOnAutoDialogueChange(UpdateAutoDialogueSprite);

        if (_canvasGroup == null)
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            if (_canvasGroup == null)
            {
                _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }

        // ResetPosition restores this value, which stays the zero vector until Init runs.
        initPos = gameObject.transform.localPosition;
    }

    public void OnClickAutoDialogueButton()
    {
        gameManager.optionsUIManager.ChangeAutoDialogue();
        UpdateAutoDialogueSprite();
    }

    public void UpdateAutoDialogueSprite()
    {
        if (TG_Static.userSettingsData.AutoDialogue)
        {
            button.image.sprite = autoDialogueOn;
        }
        else
        {
            button.image.sprite = autoDialogueOff;
        }
    }

    public void ResetPosition()
    {
        gameObject.transform.localPosition = initPos;
    }
}
