/*
 * Drives the latte art canvas. InitUI loads the localized action texts, hooks controller changes
 * and sets up the tool buttons; it must run before the open and close coroutines, which use the
 * canvas manager it fetches. Opening slides the panel up from one panel-height below, then calls
 * SetActiveAnotherCanvasLatteArtMode(false) and highlights the pour milk tool; closing does the
 * reverse. Switching between mouse and joystick changes the button animations and shows or hides
 * the cursor and controller info, and SetPositionCursor keeps the cursor inside a circle over the
 * cup.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LatteArtUIManager : MonoBehaviour
{
    [SerializeField]
    public Canvas latteArtCanvasPanel;
    [SerializeField]
    GameObject latteArtPanel;
    [SerializeField]
    public Image foarmLatteArt;

    [Header("Left Side Panel")]
    [SerializeField]
    public Button pourMilkButton;
    [SerializeField]
    public Button smudgeButton;
    [SerializeField]
    public Button stencilsButton;


    [Header("Right Side Panel")]
    [SerializeField]
    public Button resetButton;
    [SerializeField]
    public Button invertFlowButton;
    [SerializeField]
    public Button serveLatteArtButton;
    [SerializeField]
    public Image stencilsImage;
    [SerializeField]
    public Image invertFlowImage;
    [SerializeField]
    public Sprite normalFlowSprite;
    [SerializeField]
    public Sprite invertFlowSprite;


    [SerializeField]
    public Image cupMaskingImage;

    [Space(10)]
    [Header("Controler UI Atribute")]
    [SerializeField]
    public Image cursorLatteArt;
    [SerializeField]
    public Text actionText;
    [SerializeField]
    public GameObject informationControllerPanel;

    public ToogleLatteArtToolsManager toogleLatteArtToolsManager;

    private string pourMilkLocalize;
    private string etchLocalize;
    private string stencilLocalize;
    Vector3[] cupBorderWorldPosition = new Vector3[4];
    readonly string NORMALJOYSTICK_ANIMATIONNAME = "NormalJoystick";
    readonly string NORMAL_ANIMATIONNAME = "Normal";



    private TG_CanvasUIManager canvasUIManager;


    public void InitUI()
    {
        // With no localizer these stay null, and ChangeActionInfo then assigns null text.
        pourMilkLocalize = TG_Static.localizer?.DirectLocalization("brewingUI/pourMilkInfo");
        etchLocalize = TG_Static.localizer?.DirectLocalization("brewingUI/etchInfo");
        stencilLocalize = TG_Static.localizer?.DirectLocalization("brewingUI/stencil");

        cupMaskingImage.rectTransform.GetWorldCorners(cupBorderWorldPosition);

        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance)
        {
            // Every InitUI call adds another handler, and each one refreshes the button look when
            // the input device changes.
            TG_GenericSingelton<TG_ControllerInputManager>.Instance.InputChangedFunction += (x) =>
            {
                ChangeUILatteArt();
            };
        }

        ChangeUILatteArt();
        toogleLatteArtToolsManager.InitToogleButton();
        canvasUIManager = TG_GenericSingelton<TG_CanvasUIManager>.Instance;
    }

    private float magnitudeCup;

    /// <summary>
    /// GetWorldCorners orders corners bottom-left, top-left, top-right, bottom-right, so corners 0
    /// and 1 span the cup image's height, and half of it becomes the cursor radius. Example: a
    /// 400-unit-tall image gives 200.
    /// </summary>
    public void InitCursorCalculation()
    {
        Vector3[] corners = new Vector3[4];
        cupMaskingImage.rectTransform.GetWorldCorners(corners);

        Vector3 sub = corners[0] - corners[1];

        magnitudeCup = sub.magnitude / 2f;
    }

    public void DeactivateLatteArtUI()
    {
        latteArtCanvasPanel.enabled = false;
        canvasUIManager.SetActiveAnotherCanvasLatteArtMode(true);
    }

    public IEnumerator DoLatteArtOpenAnimation()
    {
        latteArtCanvasPanel.enabled = true;

        ChangeUILatteArt();

        // The panel starts one panel-height below its resting spot, so the tween slides it fully
        // into view.
        latteArtPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -latteArtPanel.GetComponent<RectTransform>().rect.height);


        yield return latteArtPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 0f), 0.6f).WaitForCompletion();

        // Other canvases are switched only after the slide ends.
        canvasUIManager.SetActiveAnotherCanvasLatteArtMode(false);

        toogleLatteArtToolsManager.SetActiveButton(pourMilkButton);
    }

    public IEnumerator DoLatteArtCloseAnimation()
    {
        // Other canvases are switched back before the slide, so they return while the panel is
        // leaving.
        canvasUIManager.SetActiveAnotherCanvasLatteArtMode(true);

        latteArtPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

        yield return latteArtPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, -latteArtPanel.GetComponent<RectTransform>().rect.height), 0.6f).WaitForCompletion();

        DeactivateLatteArtUI();
    }

    public void UpdateReverseFlowUI(bool isInvert)
    {
        if (isInvert)
        {
            invertFlowImage.sprite = invertFlowSprite;
        }
        else
        {
            invertFlowImage.sprite = normalFlowSprite;
        }
    }

    /// <summary>
    /// Moves the cursor by (x, y) and then clamps it to a circle of radius magnitudeCup around the
    /// cup's center. Example: with the cup at (0,0) and radius 200, a cursor at (190,0) moved by 30
    /// on x ends at (200,0). Before InitCursorCalculation the radius is 0, which pins the cursor to
    /// the center.
    /// </summary>
    public void SetPositionCursor(float x, float y)
    {
        Vector3 temp = cursorLatteArt.transform.position;
        temp.x += x;
        temp.y += y;

        Vector3 vectorMagnitude = temp - cupMaskingImage.transform.position;
        vectorMagnitude = Vector3.ClampMagnitude(vectorMagnitude, magnitudeCup);

        cursorLatteArt.transform.position = cupMaskingImage.transform.position + vectorMagnitude;
    }

    public void SetActiveUIController(bool setActive)
    {
        cursorLatteArt.gameObject.SetActive(setActive);
        informationControllerPanel.SetActive(setActive);
    }

    #region ChangeUI

    public void ChangeUILatteArt()
    {
        // Keyboard and mouse hide the cursor and controller info; any other controller type shows
        // them and uses the joystick button animations.
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.KEYMOUSE)
        {
            SetUILatteArtButton(invertFlowButton, NORMAL_ANIMATIONNAME);
            SetUILatteArtButton(resetButton, NORMAL_ANIMATIONNAME);
            SetUILatteArtButton(serveLatteArtButton, NORMAL_ANIMATIONNAME);
            SetActiveUIController(false);
        }
        else
        {
            SetUILatteArtButton(invertFlowButton, NORMALJOYSTICK_ANIMATIONNAME);
            SetUILatteArtButton(resetButton, NORMALJOYSTICK_ANIMATIONNAME);
            SetUILatteArtButton(serveLatteArtButton, NORMALJOYSTICK_ANIMATIONNAME);
            SetActiveUIController(true);
        }

    }

    /// <summary>
    /// normalTrigger makes the button return to this animation on later state changes, while
    /// SetTrigger applies it now.
    /// </summary>
    private void SetUILatteArtButton(Button button, string animationName)
    {
        button.animationTriggers.normalTrigger = animationName;
        button.animator.SetTrigger(animationName);
    }

    void SetButtonPositionForJoystick()
    {

    }

    public enum TypeToolActive : int
    {
        POURMILK, ETCH, STENCIL
    }

    /// <summary>
    /// Maps the active tool to its localized hint; a value outside the three tools leaves the text
    /// unchanged.
    /// </summary>
    public void ChangeActionInfo(TypeToolActive typeToolActive)
    {
        if (typeToolActive == TypeToolActive.POURMILK)
        {
            actionText.text = pourMilkLocalize;
        }
        else if (typeToolActive == TypeToolActive.ETCH)
        {
            actionText.text = etchLocalize;
        }
        else if (typeToolActive == TypeToolActive.STENCIL)
        {
            actionText.text = stencilLocalize;
        }
    }

    #endregion
}
