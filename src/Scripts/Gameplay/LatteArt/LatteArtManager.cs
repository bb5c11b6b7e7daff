/*
 * Runs the latte-art mini-game around one fluid simulation instance, mapping the mouse or the
 * on-screen cursor into the simulation's world space. Each frame's input goes to whichever tool is
 * selected, held in a delegate. Init clears everything and caches singletons, and Start wires the
 * tool buttons. ActivateLatteArt builds the simulation on the first open, plays the UI animation,
 * selects the pour tools and switches the game state. From then on the caller drives
 * UpdateLatteArtFunction each frame. CloseLatteArt hands the rendered texture to the drink
 * manager, hides the simulation and records the time spent. The tools' OnInput events raise the
 * draw-status flags, and destroying the simulation clears them.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;
using System.Collections;

public class LatteArtManager : MonoBehaviour {

    [SerializeField]
    private FluidSimScript fluidSimPrefab;
    [SerializeField]
    private float sensitivityCursorMove = 8f;

    [SerializeField]
    private LatteArtTools[] pourMilkLatteArt;
    [SerializeField]
    private LatteArtTools smudgeLatteArt;
    [SerializeField]
    private StencilsLatteArt stencilLatteArt;

    [SerializeField]
    private FluidSimScript fluidSimObject;
    public Camera latteArtCam;
    [SerializeField]
    public RawImage latteArtRawImage;
    [SerializeField]
    public Image latteArtCupMasking;

    [SerializeField]
    private RawImageInteractionLatteArt rawImageInteractionLatte;

    /// <summary>
    /// Matches the tools' UpdateFunction signature; for pouring it holds every pour tool at once as
    /// a multicast delegate.
    /// </summary>
    private delegate void UpdateFunction(Vector3 vector3, float elapsedTime, bool autoDisableFluidActor = true);
    private UpdateFunction UpdateFunctionLatteArt;

    public GameObject parentFluid;
    public GameObject parentInfluencers;
    public GameObject cupHandleObject;

    public GameObject foamObject;

    public LatteArtUIManager latteArtUIManager;

    private bool reverseFlow = false;
    /// <summary>
    /// White blended into the chosen colour for the second pour tool.
    /// </summary>
    private const float GREY_COLOR_VALUE = 1f;

    /// <summary>
    /// Grows by Time.deltaTime only while a tool delegate is set, is reset on activation and is
    /// reported as a statistic on close.
    /// </summary>
    private float counterSpentTime = 0;

    /// <summary>
    /// Forces the simulation to be built on the next activation; DeactivateLatteArt sets it back to
    /// true.
    /// </summary>
    private bool fistTimeOpen = true;

    private TG_ControllerInputManager controllerInputManager;
    private TG_GameStateManager gameStateManager;

    [SerializeField]
    private float cupAtLatteArtStartDegree = 90f;

    /// <summary>
    /// Orientation the served texture should have; at the default 270 no rotation is done, while 0
    /// rotates the texture by -270.
    /// </summary>
    [SerializeField]
    private float latteArtResultOrientationDegree = 270f;

    private bool latteArtDrawStatus = false;
    private bool stencilArtDrawStatus = false;

    public bool LatteArtDrawStatus => latteArtDrawStatus;
    public bool StencilArtDrawStatus => stencilArtDrawStatus;

    private const float LATTEART_TEXTUREMATERIAL_ORIENTATION_DEGREE = 270f;
    private const float LATTEART_FLUID_ROTAION_OFFSET = 90f;

    /// <summary>
    /// Must run before UpdateLatteArtFunction or CheckPositionInsideRect, which rely on the cached
    /// controller manager.
    /// </summary>
    public void Init() {
        InitDeactivateLatteArt();
        controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
        gameStateManager = TG_GenericSingelton<TG_GameStateManager>.Instance;
    }

    private void Start() {
        InitUIManager();
    }

    /// <summary>
    /// OnDisable removes these same handlers, so re-enabling never registers them twice.
    /// </summary>
    private void OnEnable() {
        for (int i = 0; i < pourMilkLatteArt.Length; i++) {
            pourMilkLatteArt[i].OnInput += SetLatteArtDrawnStatus;
        }
        stencilLatteArt.OnInput += SetStencilArtDrawnStatus;
    }

    private void OnDisable() {
        for (int i = 0; i < pourMilkLatteArt.Length; i++) {
            pourMilkLatteArt[i].OnInput -= SetLatteArtDrawnStatus;
        }
        stencilLatteArt.OnInput -= SetStencilArtDrawnStatus;
    }

    /// <summary>
    /// Returns false, touching nothing, when no tool is selected. Keyboard play feeds the mouse
    /// position; other controllers feed the UI cursor's position and then handle shortcut buttons.
    /// Positions outside the cup arrive at the tool as negative infinity.
    /// </summary>
    public bool UpdateLatteArtFunction(float elapsedTime) {
        if (UpdateFunctionLatteArt != null) {
            counterSpentTime += Time.deltaTime;
            if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.KEYBOARD) {
                UpdateFunctionLatteArt(ConvertMousePositionToWorldPosition(InputUtils.GetMousePosition()), elapsedTime);
            }
            else {
                UpdateFunctionLatteArt?.Invoke(ConvertMousePositionToWorldPosition(latteArtUIManager.cursorLatteArt.transform.position), elapsedTime);
                ControllerInput();
            }
            return true;
        }

        return false;
    }
    /// <summary>
    /// Relative turn: the fluid spins about y by -degree while handle and foam spin about z by
    /// +degree; holding RB adds 1 per frame.
    /// </summary>
    public void AddRotateFluidSimObject(float degree) {
        fluidSimObject.transform.Rotate(0f, -degree, 0f);
        cupHandleObject.transform.Rotate(0f, 0f, degree);
        foamObject.transform.Rotate(0f, 0f, degree);
    }
    /// <summary>
    /// Absolute turn with the 90 offset on the fluid; e.g. 90 puts the fluid at y -180 and handle
    /// and foam at z 90.
    /// </summary>
    public void RotateFluidSimObject(float degree) {
        fluidSimObject.transform.rotation = Quaternion.Euler(0f, -degree - LATTEART_FLUID_ROTAION_OFFSET, 0);
        cupHandleObject.transform.rotation = Quaternion.Euler(0f, 0f, degree);
        foamObject.transform.rotation = Quaternion.Euler(0f, 0f, degree);
    }
    /// <summary>
    /// Maps a screen point to the simulation plane via texture pixels. E.g. rect x -100, width 200,
    /// texture width 512 and local x 0 give (0 + 100) * 512 / 200 = 256, then 0.5, i.e. half the
    /// camera's pixel width. The clamps bound points beyond the rect; y is then forced to 0.
    /// </summary>
    public Vector3 ConvertMousePositionToWorldPosition(Vector3 mousePosition) {
        Vector2 localPosition = new Vector2(0f, 0f);
        if (CheckPositionInsideRect(latteArtCupMasking.rectTransform, mousePosition, out localPosition)) {
            Texture texture = latteArtRawImage.texture;
            Rect rect = latteArtRawImage.rectTransform.rect;

            float coordX = Mathf.Clamp((localPosition.x - rect.x) * texture.width / rect.width, 0, texture.width);
            float coordY = Mathf.Clamp((localPosition.y - rect.y) * texture.height / rect.height, 0, texture.height);

            // Convert the calculated textureCoord value to a value between 0 and 1.
            float texPosX = coordX / (float)texture.width;
            float texPosY = coordY / (float)texture.height;
            localPosition = new Vector2(texPosX, texPosY);
            Vector3 pos = latteArtCam.ScreenToWorldPoint(new Vector2(localPosition.x * latteArtCam.pixelWidth, localPosition.y * latteArtCam.pixelHeight));
            pos.y = 0f;
            return pos;
        }

        return Vector3.negativeInfinity;
    }

    /// <summary>
    /// ScreenPointToLocalPointInRectangle reports whether the rect's plane was hit, not whether the
    /// point is inside it. Keyboard play also requires the pointer status from the raw image. The
    /// area argument is not read; the cup mask is always used.
    /// </summary>
    public bool CheckPositionInsideRect(RectTransform area, Vector3 position, out Vector2 localPosition) {
        if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.KEYBOARD) {
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(latteArtCupMasking.rectTransform, position, null, out localPosition) && rawImageInteractionLatte.GetPointerStatus();
        }
        else {
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(latteArtCupMasking.rectTransform, position, null, out localPosition);
        }
    }

    /// <summary>
    /// Stops a pending build first, so only one creation coroutine runs at a time.
    /// </summary>
    public void CreateFluidSim() {
        if (createFluidCorutine != null) {
            StopCoroutine(createFluidCorutine);
            createFluidCorutine = null;
        }
        createFluidCorutine = StartCoroutine(DoCreateFluidSim());
    }

    private Coroutine createFluidCorutine = null;
    /// <summary>
    /// Replaces any previous instance, parents the new one at the origin of parentFluid and applies
    /// the start angle; the yield ends the coroutine one frame later.
    /// </summary>
    private System.Collections.IEnumerator DoCreateFluidSim() {
        DestroyFluidSim();
        fluidSimObject = Instantiate(fluidSimPrefab, parentFluid.transform);
        fluidSimObject.transform.localPosition = new Vector3(0, 0, 0);
        RotateFluidSimObject(cupAtLatteArtStartDegree);
        yield return null;
    }

    /// <summary>
    /// Camera, influencers and simulation are toggled together; the null checks allow calls before
    /// any simulation exists.
    /// </summary>
    private void SetActiveFluidSim(bool setActive) {
        latteArtCam.enabled = setActive;
        parentInfluencers?.SetActive(setActive);
        if (fluidSimObject) {
            fluidSimObject.gameObject.SetActive(setActive);
        }
    }
    /// <summary>
    /// Clearing both flags here makes every freshly built simulation count as undrawn.
    /// </summary>
    private void DestroyFluidSim() {
        if (fluidSimObject) {
            Destroy(fluidSimObject.gameObject);
            ResetLatteArtDrawStatus();
            ResetStencilArtDrawStatus();
        }
    }

    private Coroutine activeLatteArtCorutine = null;
    public void ActivateLatteArt() {
        if (activeLatteArtCorutine != null) {
            StopCoroutine(activeLatteArtCorutine);
            activeLatteArtCorutine = null;
        }
        activeLatteArtCorutine = StartCoroutine(DoActiveLatteArt());
    }

    /// <summary>
    /// Order matters. The first open waits for the simulation to be built, then shows it. The open
    /// animation runs to completion before any tool is selected, and the state changes last.
    /// </summary>
    public System.Collections.IEnumerator DoActiveLatteArt() {
        counterSpentTime = 0;
        if (fistTimeOpen) {
            if (createFluidCorutine != null) {
                StopCoroutine(createFluidCorutine);
                createFluidCorutine = null;
            }
            yield return createFluidCorutine = StartCoroutine(DoCreateFluidSim());
            fistTimeOpen = false;
        }

        SetActiveFluidSim(true);
        yield return StartCoroutine(latteArtUIManager.DoLatteArtOpenAnimation());
        SetDefaultToolsFunction();
        ChangeGameState(GameState.LATTEART);
    }
    /// <summary>
    /// Unlike DeactivateLatteArt, only disables the canvas panel and leaves fistTimeOpen unchanged.
    /// </summary>
    public void InitDeactivateLatteArt() {
        SetActiveFluidSim(false);
        latteArtUIManager.latteArtCanvasPanel.enabled = false;
        DestroyFluidSim();
        UpdateFunctionLatteArt = null;
    }
    public void DeactivateLatteArt() {
        SetActiveFluidSim(false);
        latteArtUIManager.DeactivateLatteArtUI();
        DestroyFluidSim();
        UpdateFunctionLatteArt = null;
        fistTimeOpen = true;
    }

    private Coroutine closeLatteArtCorutine = null;
    /// <summary>
    /// The texture is read right after the coroutine's first yield, while the simulation is still
    /// active; it is hidden only after the close animation.
    /// </summary>
    public void CloseLatteArt() {
        if (closeLatteArtCorutine != null) {
            StopCoroutine(closeLatteArtCorutine);
            closeLatteArtCorutine = null;
        }
        closeLatteArtCorutine = StartCoroutine(DoCloseLatteArt());
        SetLatteArtImage(true, GetLatteArtTexture());
    }

    /// <summary>
    /// Clearing the delegate first stops input reaching tools during the close animation; the time
    /// statistic is added only after that animation finishes.
    /// </summary>
    public System.Collections.IEnumerator DoCloseLatteArt() {
        ChangeGameState(GameState.TWINNING);
        UpdateFunctionLatteArt = null;
        yield return StartCoroutine(latteArtUIManager.DoLatteArtCloseAnimation());
        SetActiveFluidSim(false);
        GlassAnimationIn();
        ChangeGameState(GameState.SERVE_OPTIONS_BREW_MODE);
        TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.LATTE_ART, "TIME"), counterSpentTime);
    }
    /// <summary>
    /// Pressing the pour button reuses its listener to install the pour tools.
    /// </summary>
    private void SetDefaultToolsFunction() {
        UpdateFunctionLatteArt = null;
        latteArtUIManager.pourMilkButton.onClick.Invoke();
    }

    /// <summary>
    /// Writes the raw quaternion (0, 180, 0, 0) or identity into every pour tool, then stores the
    /// flag and updates the UI.
    /// </summary>
    private void ReverseFlow(bool reverseFlow) {
        if (reverseFlow) {
            for (int i = 0; i < pourMilkLatteArt.Length; i++) {
                pourMilkLatteArt[i].gameObject.transform.localRotation = new Quaternion(0, 180, 0, 0);
            }
        }
        else {
            for (int i = 0; i < pourMilkLatteArt.Length; i++) {
                pourMilkLatteArt[i].gameObject.transform.localRotation = Quaternion.identity;
            }
        }
        this.reverseFlow = reverseFlow;
        latteArtUIManager.UpdateReverseFlowUI(reverseFlow);
    }
    private void InitUIManager() {
        latteArtUIManager.InitUI();
        latteArtUIManager.InitCursorCalculation();
        // Each tool listener clears the delegate before installing its own, so tools never mix;
        // the pour tools are all chained together.
        latteArtUIManager.pourMilkButton.onClick.AddListener(() => {
            UpdateFunctionLatteArt = null;
            latteArtUIManager.ChangeActionInfo(LatteArtUIManager.TypeToolActive.POURMILK);
            for (int i = 0; i < pourMilkLatteArt.Length; i++) {
                UpdateFunctionLatteArt += pourMilkLatteArt[i].UpdateFunction;
            }
        });
        latteArtUIManager.smudgeButton.onClick.AddListener(() => {
            UpdateFunctionLatteArt = null;
            latteArtUIManager.ChangeActionInfo(LatteArtUIManager.TypeToolActive.ETCH);
            UpdateFunctionLatteArt = smudgeLatteArt.UpdateFunction;
        });
        latteArtUIManager.stencilsButton.onClick.AddListener(() => {
            // Pressing stencils again while that tool is active advances the stencil; with 3
            // stencils, index 2 becomes 3 and wraps to 0 below.
            if (UpdateFunctionLatteArt == stencilLatteArt.UpdateFunction) {
                stencilLatteArt.StencilsIndx++;
            }
            else {
                UpdateFunctionLatteArt = null;
                latteArtUIManager.ChangeActionInfo(LatteArtUIManager.TypeToolActive.STENCIL);
                UpdateFunctionLatteArt = stencilLatteArt.UpdateFunction;
            }
            if (stencilLatteArt.StencilsIndx >= stencilLatteArt.StencilsDataList.Count) {
                stencilLatteArt.StencilsIndx = 0;
            }
            latteArtUIManager.stencilsImage.sprite = stencilLatteArt.StencilsDataList[stencilLatteArt.StencilsIndx].Icon;
        });
        // Needs at least one stencil, since entry 0's icon is shown immediately.
        stencilLatteArt.StencilsIndx = 0;
        latteArtUIManager.stencilsImage.sprite = stencilLatteArt.StencilsDataList[stencilLatteArt.StencilsIndx].Icon;
        latteArtUIManager.resetButton.onClick.AddListener(() => {
            // Reset and serve are ignored while the state manager is tweening.
            if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING) return;
            DestroyFluidSim();
            CreateFluidSim();
        });
        latteArtUIManager.invertFlowButton.onClick.AddListener(() => {
            ReverseFlow(!reverseFlow);
        });
        latteArtUIManager.serveLatteArtButton.onClick.AddListener(() => {
            if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING) return;
            CloseLatteArt();
        });
    }

    /// <summary>
    /// Changes the prefab, so only simulations instantiated later start with this colour; the
    /// second pour tool gets the colour blended with white at alpha 0.5, which requires at least
    /// two pour tools.
    /// </summary>
    public void ChangeColorLatteArt(Color color) {
        fluidSimPrefab.startingColor = color;
        fluidSimPrefab.colorDissipateTo = color;
        latteArtUIManager.foarmLatteArt.color = color;
        Color newColor = TG_DrinkManager.CombineColors(new Color[] { color, new Color(GREY_COLOR_VALUE, GREY_COLOR_VALUE, GREY_COLOR_VALUE) });
        newColor.a = 0.5f;
        pourMilkLatteArt[1].SetLiquidColor(newColor);
    }

    private Texture GetLatteArtTexture() {
        Texture result = fluidSimObject.materialTarget.GetTexture(fluidSimObject.materialTextureSlot);
        if (latteArtResultOrientationDegree != LATTEART_TEXTUREMATERIAL_ORIENTATION_DEGREE) {
            result = result.ToTexture2D(FilterMode.Point).RotateTexture(latteArtResultOrientationDegree - LATTEART_TEXTUREMATERIAL_ORIENTATION_DEGREE);
        }
        return result;
    }

    private void SetLatteArtDrawnStatus() {
        latteArtDrawStatus = true;
    }
    private void ResetLatteArtDrawStatus() {
        latteArtDrawStatus = false;
    }
    /// <summary>
    /// A stencil also counts as drawn latte art, so both flags are raised.
    /// </summary>
    private void SetStencilArtDrawnStatus() {
        latteArtDrawStatus = true;
        stencilArtDrawStatus = true;
    }
    private void ResetStencilArtDrawStatus() {
        latteArtDrawStatus = false;
        stencilArtDrawStatus = false;
    }
    /// <summary>
    /// Only in the LATTE_ART state. The else-if chain handles at most one button shortcut per
    /// frame. The bumpers are checked independently, so holding both cancels the turn. A full stick
    /// tilt passes 8 per axis to the cursor.
    /// </summary>
    private void ControllerInput() {
        if (gameStateManager.currentState == TG_GameStateManager.State.LATTE_ART) {
            if (controllerInputManager.playerActions.DUp.WasPressed) {
                latteArtUIManager.pourMilkButton.onClick.Invoke();
            }
            else if (controllerInputManager.playerActions.DLeft.WasPressed) {
                latteArtUIManager.smudgeButton.onClick.Invoke();
            }
            else if (controllerInputManager.playerActions.DDown.WasPressed) {
                latteArtUIManager.stencilsButton.onClick.Invoke();
            }
            else if (controllerInputManager.playerActions.AButton.WasPressed) {
                latteArtUIManager.serveLatteArtButton.onClick.Invoke();
            }
            else if (controllerInputManager.playerActions.YButton.WasPressed) {
                latteArtUIManager.resetButton.onClick.Invoke();
            }
            else if (controllerInputManager.playerActions.DRight.WasPressed) {
                latteArtUIManager.invertFlowButton.onClick.Invoke();
            }
            if (controllerInputManager.playerActions.RBButton.IsPressed) {
                AddRotateFluidSimObject(1f);
            }
            if (controllerInputManager.playerActions.LBButton.IsPressed) {
                AddRotateFluidSimObject(-1f);
            }
            latteArtUIManager.SetPositionCursor(
               controllerInputManager.playerActions.LSStick.X * sensitivityCursorMove,
               controllerInputManager.playerActions.LSStick.Y * sensitivityCursorMove
                );
        }
    }
    /// <summary>
    /// Both helpers prefer TG_GameManager over the endless-mode manager and do nothing when neither
    /// exists.
    /// </summary>
    public void SetLatteArtImage(bool setActive, Texture texture) {
        if (TG_GenericSingelton<TG_GameManager>.Instance) {
            TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.SetUpLatteArtDrinkImage(setActive, texture);
        }
        else if (TG_GenericSingelton<TG_EndlessModeManager>.Instance) {
            TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.SetUpLatteArtDrinkImage(setActive, texture);
        }
    }

    public void GlassAnimationIn() {
        if (TG_GenericSingelton<TG_GameManager>.Instance) {
            TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.GlassAnimationIn();
        }
        else if (TG_GenericSingelton<TG_EndlessModeManager>.Instance) {
            TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.GlassAnimationIn();
        }
    }

    public void ChangeGameState(GameState gameState) {
        if (TG_GenericSingelton<TG_GameManager>.Instance) {
            TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(gameState);
        }
        else if (TG_GenericSingelton<TG_EndlessModeManager>.Instance) {
            TG_GenericSingelton<TG_EndlessModeManager>.Instance.ChangeInGameState(gameState);
        }
    }
}
