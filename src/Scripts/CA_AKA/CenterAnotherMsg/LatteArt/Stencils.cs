/*
 * Stencil tool for latte art. One mouse or RT press starts a coroutine that slides a stencil plate
 * up, fades in its powder images, pours a few masked bursts through the current stencil's texture
 * and then slides the plate away. While it runs the game state is TWEENING, which blocks new
 * presses and keeps UpdateFunction from auto-disabling the actor; Action also returns early while
 * the plate is visible. StencilsIndx chooses the StencilData used for the plate sprite and the
 * mask. The plate's closing tween restores the LATTE_ART state.
 */
using DG.Tweening;
using InControl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StencilsLatteArt : LatteArtTools
{

    public float buildUpIncrement = .5f;
    public float maxBuildUp = .5f;
    public float colorMult = .75f;
    public float velocityMult = 1.25f;
    public float collisionMult = .7f;
    public float deltaDivider = 50f;

    /// <summary>
    /// Static, so the pour count is shared by every instance; Action sets it to 2 for joystick and
    /// 5 otherwise before each run.
    /// </summary>
    static int firstBrewPourMilk = 5;
    public List<StencilData> StencilsDataList;

    [HideInInspector]
    public int StencilsIndx;

    [SerializeField]
    RectTransform StencilPlate;

    /// <summary>
    /// Fixed position used for every stencil pour instead of the pointer position.
    /// </summary>
    Vector3 _mousePosition = new Vector3(-100f, 0, 0);

    private Image[] Powder;

    private float buildUp = 0;

    public override void Start()
    {
        base.Start();

        StencilsIndx = 0;

        // GetComponentsInChildren includes the plate's own Image, which the loops skip so that
        // only the powder images are faded.
        Powder = StencilPlate.GetComponentsInChildren<Image>();
        foreach (Image ChildPowder in Powder)
        {
            if (ChildPowder.gameObject != StencilPlate.gameObject)
            {
                ChildPowder.color = new Color(ChildPowder.color.r, ChildPowder.color.g, ChildPowder.color.b, 0);
            }
        }

        StencilPlate.gameObject.SetActive(false);
    }

    public override void UpdateFunction(Vector3 mousePosition, float elapsedTime, bool autoDisableFluidActor = true)
    {
        // While the stencil coroutine runs, a frame without a pointer does not switch the actor
        // off.
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
        {
            autoDisableFluidActor = false;
        }

        base.UpdateFunction(mousePosition, elapsedTime, autoDisableFluidActor);

    }

    public override void Action(Vector3 mousePosition, float elapsedTime)
    {
        base.Action(mousePosition, elapsedTime);

        // An active plate means a stencil run is in progress, so input is ignored.
        if (StencilPlate.gameObject.activeSelf)
        {
            return;
        }

        // The plate sprite is refreshed every frame from StencilsIndx, so the next run shows the
        // currently chosen stencil.
        StencilPlate.gameObject.GetComponent<Image>().sprite = StencilsDataList[StencilsIndx].Plate;

        if (GetInputButton())
        {
            if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                firstBrewPourMilk = 2;
            }
            else
            {
                firstBrewPourMilk = 5;
            }

            StartCoroutine(PlayStenciles(mousePosition, elapsedTime));
        }
    }

    IEnumerator PlayStenciles(Vector3 mousePosition, float elapsedTime)
    {
        // The incoming position is discarded in favour of _mousePosition.
        mousePosition = _mousePosition;

        // Setting TWEENING makes GetInputButton return false until the closing tween sets
        // LATTE_ART.
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        StencilPlate.gameObject.SetActive(true);

        foreach (Image ChildPowder in Powder)
        {
            if (ChildPowder.gameObject != StencilPlate.gameObject)
            {
                ChildPowder.color = new Color(ChildPowder.color.r, ChildPowder.color.g, ChildPowder.color.b, 0);
            }
        }


        // The zero-length tween snaps the plate to y -1000 before it slides to 0 over 0.6s.
        yield return StencilPlate.DOAnchorPosY(-1000, 0).WaitForCompletion();

        yield return StencilPlate.DOAnchorPosY(0, 0.6f).WaitForCompletion();

        // Powder images fade in one after another at 0.3s each, so the total time grows with their
        // count.
        foreach (Image ChildPowder in Powder)
        {
            if (ChildPowder.gameObject != StencilPlate.gameObject)
            {
                yield return ChildPowder.DOColor(new Color(ChildPowder.color.r, ChildPowder.color.g, ChildPowder.color.b, 1), 0.3f).WaitForCompletion();
            }
        }

        // Each burst reuses the elapsedTime captured at the press. Example: with elapsedTime 0.02,
        // each of five bursts adds 0.5 × 0.02 = 0.01 before the movement reduction and the
        // initBrushSize floor.
        for (int i = 0; i < firstBrewPourMilk; i++)
        {
            PourMilk(mousePosition, elapsedTime);

            yield return new WaitForSeconds(0.025f);
        }

        // The slide-out is not awaited; the coroutine goes on while it plays, and its completion
        // hides the plate and returns the state to LATTE_ART.
        StencilPlate.DOAnchorPosY(-StencilPlate.rect.height, 0.6f).OnComplete(() =>
        {
            StencilPlate.gameObject.SetActive(false);
            TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.LATTE_ART;
        });

        // The actor and its mask stay on for six more frames before DisableFluidActor turns both
        // off.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        DisableFluidActor();
    }

    private void PourMilk(Vector3 mousePosition, float elapsedTime)
    {

        transform.position = mousePosition;

        // Delta Movement
        Vector3 delta = mousePosition - lastMousePosition;
        float deltaMagnitude = delta.magnitude / deltaDivider;

        // Enable Actor
        actor.enabled = true;


        // The current stencil's sprite texture becomes the color mask for this burst.
        influence.colorMaskTexture = StencilsDataList[StencilsIndx].Stencil.texture;
        influence.useColorMaskTexture = true;

        // Size
        buildUp += buildUpIncrement * elapsedTime;
        if (buildUp > maxBuildUp) buildUp = maxBuildUp;

        // Adjust by Delta
        buildUp = (buildUp - deltaMagnitude) < initBrushSize ? initBrushSize : buildUp - deltaMagnitude;


        influence.colorSize = buildUp * colorMult;
        influence.collisionSize = buildUp * collisionMult;
        influence.velocitySize = buildUp * velocityMult;
    }

    public float GetInputAxis()
    {
        return TG_GenericSingelton<TG_ControllerInputManager>.Instance.playerActions.RTButton.RawValue;
    }

    public override bool GetInputButton()
    {
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
            return false;

        // Unlike pouring, this fires only on the press frame, so one press starts one run.
        return InputUtils.GetMouseButtonDown(InputUtils.MouseButton.Left) || TG_GenericSingelton<TG_ControllerInputManager>.Instance.playerActions.RTButton.WasPressed;
    }

    public override bool GetInputButtonUp()
    {
        return InputUtils.GetMouseButtonUp(InputUtils.MouseButton.Left) || TG_GenericSingelton<TG_ControllerInputManager>.Instance.playerActions.RTButton.WasReleased;
    }

    public override void DisableFluidActor()
    {
        actor.enabled = false;
        buildUp = initBrushSize;
        influence.colorSize = buildUp;
        // Also switches off the color mask that PourMilk turned on.
        influence.useColorMaskTexture = false;
    }

    /// <summary>
    /// Stencil supplies the mask texture and Plate supplies the plate sprite.
    /// </summary>
    [System.Serializable]
    public class StencilData
    {
        public Sprite Stencil;

        public Sprite Plate;

        public Sprite Icon;
    }

}
