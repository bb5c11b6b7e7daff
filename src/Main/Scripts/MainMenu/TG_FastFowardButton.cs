/*
 * Drives a fast-forward button's look through the Animator bools "isPressed" and "isEnable", and
 * swaps its sprite and interactable flag when it is enabled or disabled. Pointer and controller
 * input share the pressed state. Pointer down only records the pressed flag. Pointer up, a
 * released RB or keyboard Skip action, and disabling the button each push false through
 * ButtonChangePressed. Init must run before pointer events so that a CanvasGroup exists, and it
 * stores the position that ResetPosition later restores.
 */
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_FastFowardButton : TG_Button, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private CanvasGroup _canvasGroup;
    public bool pressed;
    public Animator animator;

    protected InControlInputModule currentInControlInputModule;

    [SerializeField] private Sprite normalFastfoward;
    [SerializeField] private Sprite disableFastfoward;
    
    private TG_ControllerInputManager controllerInputManager;
    private Vector3 initPos;

    /// <summary>
    /// Last value sent to the animator. It starts false, so a first request for false writes
    /// nothing.
    /// </summary>
    private bool lastConditionPress;

    public override void Init()
    {
        base.Init();
        // Uses the serialized group, else an existing component, else adds a new one, so
        // OnPointerDown has a group to read after Init.
        if (_canvasGroup == null)
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            if (_canvasGroup == null)
            {
                _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        initPos = gameObject.transform.localPosition;
    }

    void Update()
    {
        #region JoystickManager

        if (currentInControlInputModule == null)
        {
            currentInControlInputModule = EventSystem.current.GetComponent<InControlInputModule>();
        }
        // The singleton is only fetched in this branch, so the release check begins on the
        // following frame.
        if (controllerInputManager == null)
        {
            controllerInputManager = TG_ControllerInputManager.Instance;
        }
        else
        {
            if (controllerInputManager.playerActions.RBButton.WasReleased || controllerInputManager.keyboardHotkeyManager.keyboardPlayerActions.Skip.WasReleased)
                ButtonChangePressed(false);
        }

        #endregion
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = button.interactable && _canvasGroup.interactable;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
        ButtonChangePressed(pressed);
    }

    public void ButtonChangePressed(bool pressed)
    {
        if(lastConditionPress != pressed)
        {
            animator.SetBool("isPressed", pressed);
            lastConditionPress = pressed;
        }
    } 
  
    public void SetEnableFastFoward()
    {
        button.image.sprite = normalFastfoward;
        button.interactable = true;
        animator.SetBool("isEnable", true);
    }
    
    public void SetDisableFastFoward()
    {
        button.image.sprite = disableFastfoward;
        button.interactable = false;
        animator.SetBool("isEnable", false);
        ButtonChangePressed(false);
    }
    
    public void ResetPosition()
    {
        gameObject.transform.localPosition = initPos;
    }
}
