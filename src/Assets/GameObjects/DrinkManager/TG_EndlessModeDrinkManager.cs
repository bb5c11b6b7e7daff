/*
 * Runs the endless mode bar. In challenge mode it generates a drink request, shows it in the chat
 * balloon, checks the brewed drink against it and plays a perfect or wrong cut-in. In free brew
 * mode it answers each served drink with a character line. Init must run first, because it loads
 * the localized request and generic response lists that RequestDrink and the free brew response
 * chain index into. Serving goes from ServeGlassDrink through GiveBrewedDrink into the ResultDrink
 * coroutine, which branches on the endless mode manager's game mode. The brew, trash and response
 * coroutines are each kept in a field, and lastChanceServe on the endless mode manager is set when
 * a result is shown and cleared when it is trashed or judged.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TG_DrinkManager;

public class TG_EndlessModeDrinkManager : TG_DrinkManager
{
    // Request Things
    public enum GenerateMode { RandomIngredients, DrinkName, PredefinedDrink, Stats1, Stats2, Stats3, Stats4, Stats5, AllStats }

    [Header("Request Drink")]
    public GenerateMode generateMode;
    /// <summary>
    /// Supplies characters and random requests; it has to be assigned, since Init calls Initialize
    /// on it.
    /// </summary>
    [SerializeField] public TG_EndlessModeRequestDrinkManager requestDrinkManager;
    /// <summary>
    /// The current challenge request. RequestDrink fills the fields that fit generateMode and
    /// CheckDrink reads them; the other fields keep whatever earlier requests left.
    /// </summary>
    [SerializeField] private List<TG_ScriptableIngredient> randomRequestDrink;
    [SerializeField] private TG_ScriptablePredefinedDrink predefiendRequestDrink;
    [SerializeField] private List<DrinkStatRules> statsRequestDrink;
    [SerializeField] private string drinkNameRequestDrink;
    /// <summary>
    /// Three localized sentence lists in which RequestDrink replaces [VALUE]: index 0 for
    /// ingredient requests, 1 for named and predefined drinks, 2 for stat requests. The three
    /// counts cache their sizes as bounds for random picks.
    /// </summary>
    private List<List<string>> requestDrinkDialogueList = new List<List<string>>();
    private int requestDialogueType1Count;
    private int requestDialogueType2Count;
    private int requestDialogueType3Count;

    /// <summary>
    /// Localization keys of the current free brew character, set by SetFreeBrewResponses. The
    /// counts are cached with them and bound the random picks and scans.
    /// </summary>
    private List<string> freeBrewResponseDialogueList = new List<string>();
    private List<string> freeBrewResponseNewDialogueList = new List<string>();
    private List<TG_FreeBrewSpecialResponseSO> freeBrewSpecialResponseList;
    private int freeBrewResponseDialogueCount;
    private int freeBrewResponseNewDialogueCount;


    /// <summary>
    /// Already localized generic lines used when no character key resolves to text. Unlike the
    /// character lists, these entries are shown as they are and not looked up again.
    /// </summary>
    private List<string> genericFreeBrewResponseDialogueList = new List<string>();
    private List<string> genericFreeBrewResponseNewDialogueList = new List<string>();
    private int genericFreeBrewResponseDialogueCount;
    private int genericFreeBrewResponseNewDialogueCount;
    private int freeBrewSpecialResponseListCount;

    // Cut In Animations
    [Header("CutIn Animation")]
    [SerializeField] TG_CutInAnimationUI cutInAnimationUI;
    [SerializeField] private Camera cutInCamera;

    //Generic Localization
    private string andLocalization;
    /// <summary>
    /// Splits a response such as "{happy}Thanks!" into an animation tag and the spoken text; see
    /// DoOnComplateResultDrinkFreeMode.
    /// </summary>
    private char[] sparator = { '}' };
    private const string DEFAULT_FREE_BREW_DIALOGUE_KEY = "freeBrewDialogue";
    /// <summary>
    /// Replaced by the player's profile name in greeting and response lines.
    /// </summary>
    private const string BARISTA_NAME_TAG = "{$barista_name}";


    /// <summary>
    /// Loads every localized list once and caches its count. requestDrinkDialogueList must hold at
    /// least three lists, since indexes 0 to 2 are read directly.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Get request drink dialogue localizations
        requestDrinkDialogueList = TG_Static.localizer.RequestDrinkDialogueLocalization();
        requestDialogueType1Count = requestDrinkDialogueList[0].Count;
        requestDialogueType2Count = requestDrinkDialogueList[1].Count;
        requestDialogueType3Count = requestDrinkDialogueList[2].Count;

        // Get Free brew dialogue localizations
        genericFreeBrewResponseDialogueList = TG_Static.localizer.FreeBrewResponseDialogueLocalization();
        genericFreeBrewResponseDialogueCount = genericFreeBrewResponseDialogueList.Count;

        // Get Free brew dialogue localizations for new drink
        genericFreeBrewResponseNewDialogueList = TG_Static.localizer.FreeBrewResponseNewDialogueLocalization();
        genericFreeBrewResponseNewDialogueCount = genericFreeBrewResponseNewDialogueList.Count;

        //Get Drink and lol
        andLocalization = TG_Static.localizer.DirectLocalization("endlessModeDialog/and");

        requestDrinkManager.Initialize();
    }
    protected override void DisableSmartPhoneBrewMode()
    {
        // Leaving brew mode closes the smartphone brew view and hides the glass mode in-game
        // buttons. Entering it only shows the buttons again.
        TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.CloseSmartPhoneBrewMode(false);
        TG_GenericSingelton<TG_CanvasUIManager>.Instance.SetActiveIngameButtonUIGlassMode(false);
    }
    protected override void EnableSmartPhoneBrewMode()
    {
        TG_GenericSingelton<TG_CanvasUIManager>.Instance.SetActiveIngameButtonUIGlassMode(true);
    }
    #region Drink Serving
    /// <summary>
    /// Ignores the serve while the state is TWEENING, so a second press during an animation cannot
    /// start a second result.
    /// </summary>
    public override void ServeGlassDrink(bool latteArt, bool stencilArt, bool is_hot_normal)
    {
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
        {
            return;
        }

        GiveBrewedDrink(arrIngredient, latteArt, stencilArt, is_hot_normal);
    }
    public override void GiveBrewedDrink(List<TG_Static.Ingredients> arrIngredient, bool latteart, bool stencilart, bool is_hot_normal)
    {
        latteArtMade = latteart;
        stencilArtMade = stencilart;
        isHotNormal = is_hot_normal;
        // StartCoroutine runs ResultDrink at once up to its first yield. So the unlock check,
        // CheckDrink and, in free brew mode, the whole body run before the ingredient list is
        // reset and the state becomes TWEENING.
        StartCoroutine(ResultDrink());

        ResetDisableIngredientList();
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);


    }

    /// <summary>
    /// Handles of running coroutines. Each starter stops the stored handle first, so only one run
    /// of each is active.
    /// </summary>
    Coroutine doBrewAnimationCoroutine;
    Coroutine doTrashAnimationCorutine;
    Coroutine onComplateResultDrinkFreeModeCorutine;

    public override void SetUpResultDrink()
    {
        // Handing last Chance Perfect Serve bug
        TG_GenericSingelton<TG_EndlessModeManager>.Instance.lastChanceServe = true;
        SetUpLatteArtDrinkImage();
        SetImageAnimationBrew();
        GetDrinkNameAndColor(arrIngredient);
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;

        if (doBrewAnimationCoroutine != null)
        {
            StopCoroutine(doBrewAnimationCoroutine);
            doBrewAnimationCoroutine = null;
        }

        SetInteractableInGameButton(false);
        // The in-game buttons stay off here and are turned back on at the end of ResultDrink. When
        // the animation ends, the endless mode moves to serve options and the glass buttons become
        // usable.
        doBrewAnimationCoroutine = StartCoroutine(
        DoBrewAnimation
        (
            () =>
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.ChangeInGameState(GameState.SERVE_OPTIONS_BREW_MODE);
                SetInteractableGlassOptionsButton(true);
            }
        ));
    }
    protected override void TrashBrewAnimation()
    {
        // The trash flow holds TWINNING during the animation, then clears lastChanceServe and
        // returns to ENDLESS_MODE_INGAME.
        ChangeGameState(GameState.TWINNING);
        TrashBrewAnimation(() =>
        {
            // Handing last Chance Perfect Serve bug
            TG_GenericSingelton<TG_EndlessModeManager>.Instance.lastChanceServe = false;
            ChangeGameState(GameState.ENDLESS_MODE_INGAME);
        });
    }
    protected override void SetTrashButton()
    {

    }

    /// <summary>
    /// Shared by trashing and free brew serving. It locks the glass options, restarts the trash
    /// coroutine and, when that ends, runs the caller's callback before ResetIngredients(false),
    /// which also puts the state manager back to BREWING.
    /// </summary>
    private void TrashBrewAnimation(System.Action onComplateDDoTrashAnimation)
    {
        KillBrewToggleAnimation();
        SetInteractableGlassOptionsButton(false);

        if (doTrashAnimationCorutine != null)
        {
            StopCoroutine(doTrashAnimationCorutine);
            doTrashAnimationCorutine = null;
        }
        doTrashAnimationCorutine = 
        StartCoroutine
         (
             DoTrashBrewAnimation(brewanimationTime,
             () =>
             {
                 onComplateDDoTrashAnimation.Invoke();
                 ResetIngredients(false);
             })
         );
    }
    /// <summary>
    /// A free brew serve clears the glass with the same animation as trashing. The callback carries
    /// the response logic.
    /// </summary>
    private void ServeGlassFreeBrewAniation(System.Action onComplate = null)
    {
        TrashBrewAnimation(onComplate);
    }
    #endregion

    #region BrewCanvasManagement
    public override void ToggleBrewCanvas(bool show, bool tweenless = false, string position = "", System.Action customCameraFunction = null)
    {
        KillBrewToggleAnimation();

        // Showing slides the brew canvas, the ingredients and the chat balloon to anchored 0.
        // Hiding pushes each out by its own size: the brew canvas right by its width, the
        // ingredients up by their height and the balloon left by its width.
        if (show)
        {
            SetactiveCanvasBrew(true);
            brewingPanel.anchoredPosition = new Vector2(brewingPanel.anchoredPosition.x, 0f);
            brewCanvas.DOAnchorPosX(0f, brewanimationTime).SetEase(brewPanelAniamtionEasing);
            ingredientsCanvas.DOAnchorPosY(0f, brewanimationTime).SetEase(brewPanelAniamtionEasing);
            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.BREWING);
            chatBallonCanvas.DOAnchorPosX(0f, brewanimationTime).SetEase(brewPanelAniamtionEasing);
            ResetIngredients(true);
        }
        else
        {
            // tweenless uses zero-length tweens, so the panels jump out at once. The result panel
            // below still slides over brewanimationTime.
            if (tweenless)
            {
                brewCanvas.DOAnchorPosX(brewCanvas.rect.width, 0f).SetEase(brewPanelAniamtionEasing);
                ingredientsCanvas.DOAnchorPosY(ingredientsCanvas.rect.height, 0f).SetEase(brewPanelAniamtionEasing);
                chatBallonCanvas.DOAnchorPosX(-chatBallonCanvas.rect.width, 0f).SetEase(brewPanelAniamtionEasing);
            }
            else
            {
                brewCanvas.DOAnchorPosX(brewCanvas.rect.width, brewanimationTime).SetEase(brewPanelAniamtionEasing);
                ingredientsCanvas.DOAnchorPosY(ingredientsCanvas.rect.height, brewanimationTime).SetEase(brewPanelAniamtionEasing);
                chatBallonCanvas.DOAnchorPosX(-chatBallonCanvas.rect.width, brewanimationTime).SetEase(brewPanelAniamtionEasing);
            }

            backgroundBlackLayerBrewImage.color = new Color(0, 0, 0, 0);
            backgroundBlackLayerBrewImage.gameObject.SetActive(false);

            // The brew canvas is deactivated only after the result panel has finished sliding out.
            brewResultPanelUI.rootPanel.DOAnchorPosX(brewResultPanelUI.rootPanel.rect.width, brewanimationTime).OnComplete(() =>
            { SetactiveCanvasBrew(false); });
        }
        // A supplied camera function replaces the default brew camera move rather than adding to
        // it.
        if (customCameraFunction != null)
        {
            customCameraFunction();
        }
        else
        {
            MoveCameraBrewMode(show, position);
        }
    }
    public override void MoveCameraBrewMode(bool isBrewMode, string position)
    {
        TG_GenericSingelton<TG_EndlessModeManager>.Instance.cameraManager.MoveCameraBrewMode(isBrewMode, position);
    }
    #endregion
    public override void ResetIngredients(bool instantReset = true)
    {
        base.ResetIngredients(instantReset);
        // A non-instant reset, as used by the trash path, also returns the state manager to
        // BREWING so ingredients can be picked again.
        if (!instantReset)
        {
            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.BREWING);
        }
    }
    protected override void SelectCocoa(int index = 0)
    {
        // Only joystick input needs a focused button to navigate from. OnSelect(null) applies the
        // selected look and Select gives the button at index the focus.
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            ingredientsButtons[index].OnSelect(null);
            ingredientsButtons[index].Select();
        }
    }
    IEnumerator ResultDrink()
    {
        // An unlock refreshes the smartphone notification in either mode.
        bool unlockNewDrink = TG_Static.CheckUnlockDrink(arrIngredient, isHotNormal);
        if (unlockNewDrink)
        {
            TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.RefreshSmartPhoneNotification();
        }

        TG_EndlessModeManager em = TG_GenericSingelton<TG_EndlessModeManager>.Instance;

        if (em.gameMode == TG_EndlessModeManager.GameMode.CHALLENGEMODE)
        {
            // Challenge mode judges brewList against the current request, lets the character
            // react, counts a correct or wrong order and waits for the cut-in, whose callback
            // moves on to the next request.
            bool challengeResult = CheckDrink(brewList);
            requestDrinkManager.CharacterResponseDrink(challengeResult);
            if (challengeResult)
            {
                em.AddCorrectOrder();
                yield return cutInAnimationUI.DoPerfectDrinkAnimation
                (
                    requestDrinkManager.characterSpawn,
                    () =>
                    {
                        StartCoroutine(OnCompleteResultDrinkChallengeMode());
                    }
                );
            }
            else
            {
                em.AddWrongOrder();
                yield return cutInAnimationUI.DoWrongDrinkAnimation
                (
                    requestDrinkManager.characterSpawn,
                    () =>
                    {
                        StartCoroutine(OnCompleteResultDrinkChallengeMode());
                    }
                );
            }
        }
        else
        {
            // Free brew has no verdict. The unlock flag only picks between new-drink and normal
            // response lines.
            ServeGlassFreeBrewAniation(() =>
            {
                OnComplateResultDrinkFreeMode(unlockNewDrink);
                brewResultPanelUI.ResetDrinkImage();

            });
        }
        SetInteractableGlassOptionsButton(false);
        SetInteractableInGameButton(true);
    }

    private void OnComplateResultDrinkFreeMode(bool result)
    {
        // Returns to ENDLESS_MODE_INGAME and restarts the response coroutine, so a quick second
        // serve replaces a response that is still playing.
        ChangeGameState(GameState.ENDLESS_MODE_INGAME);
        if (onComplateResultDrinkFreeModeCorutine != null)
        {
            StopCoroutine(onComplateResultDrinkFreeModeCorutine);
            onComplateResultDrinkFreeModeCorutine = null;
        }
        onComplateResultDrinkFreeModeCorutine = StartCoroutine(DoOnComplateResultDrinkFreeMode(result));
    }
    private IEnumerator DoOnComplateResultDrinkFreeMode(bool result)
    {
        // The balloon holds the greeting or request line at this point. It is saved so it can be
        // shown again after the response.
        string requestDrinkDialogue = chatBallonBrewingText.text;
        string finalDialogues = "";

        //Character Specific Dialogues
        finalDialogues = TG_Static.localizer.GetFreeBrewResponseLocalization(CheckSpecialResponses());

        if (string.IsNullOrEmpty(finalDialogues))
        {
            //Character General Dialogues
            if (result)
            {
                // Random.Range with ints excludes its max, so randRes runs from 0 to count minus 1
                // and is 0 when the count is 0. The count check keeps that case from indexing.
                int randRes = UnityEngine.Random.Range(0, freeBrewResponseNewDialogueCount);
                if (freeBrewResponseNewDialogueCount > 0)
                {
                    finalDialogues = TG_Static.localizer.GetFreeBrewResponseLocalization(freeBrewResponseNewDialogueList[randRes]);
                }
            }
            else
            {
                int randRes = UnityEngine.Random.Range(0, freeBrewResponseDialogueCount);
                if (freeBrewResponseDialogueCount > 0)
                {
                    finalDialogues = TG_Static.localizer.GetFreeBrewResponseLocalization(freeBrewResponseDialogueList[randRes]);
                }
            }
        }

        //Loops using character specific dialogues until empty
        if (string.IsNullOrEmpty(finalDialogues))
        {
            // Scans keys from index 0 and stops at the first whose localization is not empty, or
            // when the list runs out.
            int counter = 0;
            while (string.IsNullOrEmpty(finalDialogues))
            {
                if (result)
                {

                    if (freeBrewResponseNewDialogueCount > 0)
                    {
                        finalDialogues = TG_Static.localizer.GetFreeBrewResponseLocalization(freeBrewResponseNewDialogueList[counter]);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    if (freeBrewResponseDialogueCount > 0)
                    {
                        finalDialogues = TG_Static.localizer.GetFreeBrewResponseLocalization(freeBrewResponseDialogueList[counter]);
                    }
                    else
                    {
                        break;
                    }
                }
                counter += 1;

                if (result)
                {
                    if (counter >= freeBrewResponseNewDialogueCount)
                    {
                        break;
                    }
                }
                else
                {
                    if (counter >= freeBrewResponseDialogueCount)
                    {
                        break;
                    }
                }
            }
        }
        //Normal Character General Dialogues

        if (string.IsNullOrEmpty(finalDialogues))
        {
            if (result)
            {
                int randRes = UnityEngine.Random.Range(0, genericFreeBrewResponseNewDialogueCount);
                if (genericFreeBrewResponseNewDialogueCount > 0)
                {
                    // Generic lines are already localized, so they are used directly.
                    finalDialogues = genericFreeBrewResponseNewDialogueList[randRes];
                }
            }
            else
            {
                int randRes = UnityEngine.Random.Range(0, genericFreeBrewResponseDialogueCount);
                if (genericFreeBrewResponseDialogueCount > 0)
                {
                    finalDialogues = genericFreeBrewResponseDialogueList[randRes];
                }
            }
        }

        //Loops Final Check Using Normal Character Generic Dialogues Until Empty
        if (string.IsNullOrEmpty(finalDialogues))
        {
            int counter = 0;
            while (string.IsNullOrEmpty(finalDialogues))
            {
                if (result)
                {
                    finalDialogues = genericFreeBrewResponseNewDialogueList[counter];
                }
                else
                {
                    finalDialogues = genericFreeBrewResponseDialogueList[counter];
                }

                counter += 1;

                if (result)
                {
                    if (counter >= genericFreeBrewResponseNewDialogueCount)
                    {
                        finalDialogues = "new drink response not found lol";
                        break;
                    }
                }
                else
                {
                    if (counter >= genericFreeBrewResponseDialogueCount)
                    {
                        finalDialogues = "drink response not found lol";
                        break;
                    }
                }
            }
        }

        //Final Check Using Normal Character Generic Dialogues

        finalDialogues = finalDialogues.Replace(BARISTA_NAME_TAG, TG_Static.profileData.ProfileName);

        // Splitting on '}' with empty pieces removed turns "{happy}Thanks!" into "{happy" and
        // "Thanks!". That gives the animation happy and the text Thanks!, while a line with no '}'
        // stays one piece.
        string[] dialoguesSplit = finalDialogues.Split(sparator, System.StringSplitOptions.RemoveEmptyEntries);

        string dialogue = "";
        string animationType = "idle";

        int len = dialoguesSplit.Length;

        // One piece means there is no tag, and the idle animation is kept. Otherwise only the
        // first two pieces are used, with the '{' stripped from the tag.
        if (len > 0 && len <= 1)
        {
            dialogue = dialoguesSplit[0];
        }
        else
        {
            animationType = dialoguesSplit[0].Replace("{", "");
            dialogue = dialoguesSplit[1];
        }


        SetChatBallonDialogue(dialogue);
        // The response stays up for the length of the chosen character animation. Then the saved
        // line and the idle front pose return.
        yield return new WaitForSeconds(requestDrinkManager.ChangeAnimationCharacterNGetTimeLength(animationType));
        SetChatBallonDialogue(requestDrinkDialogue);
        requestDrinkManager.ChangeAnimationCharacter("idle", "front");
    }

    /// <summary>
    /// Walks the special responses in list order and stops at the first whose rules match the
    /// brewed ingredients, stat tiers, art flags and temperature. A match with no keys still stops
    /// the search and returns an empty string, which sends the caller on to the general lines.
    /// </summary>
    private string CheckSpecialResponses()
    {
        string finalDialogues = "";
        List<TG_Static.Ingredients> ingredientsBrewed = new List<TG_Static.Ingredients>(arrIngredient);
        for (int i = 0; i < freeBrewSpecialResponseListCount; i++)
        {
            TG_FreeBrewSpecialResponseSO temp = freeBrewSpecialResponseList[i];
            if (TG_Static.CheckSpecificRules(temp.rules, ingredientsBrewed, GetDrinkTierList(warmth, coolness, sweetness, bitterness), latteArtMade, stencilArtMade, isHotNormal))
            {
                if (temp.responseKeys.Count > 0)
                {
                    finalDialogues = temp.responseKeys[UnityEngine.Random.Range(0, temp.responseKeys.Count)];
                }
                break;
            }
        }
        return finalDialogues;
    }
    /// <summary>
    /// Points the free brew lists at the character asset's own lists and caches their counts. A
    /// null special list counts as zero, so CheckSpecialResponses skips it.
    /// </summary>
    public void SetFreeBrewResponses(TG_ScriptableCharacterData charaData)
    {
        freeBrewResponseDialogueList = charaData.normalResponseList;
        freeBrewResponseDialogueCount = freeBrewResponseDialogueList.Count;
        freeBrewResponseNewDialogueList = charaData.newDrinkResponseList;
        freeBrewResponseNewDialogueCount = freeBrewResponseNewDialogueList.Count;

        freeBrewSpecialResponseList = charaData.specialResponseList;
        if (freeBrewSpecialResponseList != null)
        {
            freeBrewSpecialResponseListCount = freeBrewSpecialResponseList.Count;
        }
        else
        {
            freeBrewSpecialResponseListCount = 0;
        }

        // The greeting falls back to the default key both when the character has no key and when
        // its key localizes to blank text.
        string key = charaData.requestDrinkDialogue;
        string dialogue = TG_Static.localizer.GetFreeBrewResponseLocalization(
            string.IsNullOrWhiteSpace(key) ? DEFAULT_FREE_BREW_DIALOGUE_KEY : charaData.requestDrinkDialogue);

        if (string.IsNullOrWhiteSpace(dialogue))
        {
            dialogue = TG_Static.localizer.GetFreeBrewResponseLocalization(DEFAULT_FREE_BREW_DIALOGUE_KEY);
        }

        dialogue = dialogue.Replace(BARISTA_NAME_TAG, TG_Static.profileData.ProfileName);
        SetChatBallonDialogue(dialogue);
    }

    /// <summary>
    /// Runs after the cut-in. It clears lastChanceServe and waits a frame; only if the endless
    /// state is then ENDLESS_MODE_INGAME does it trash the glass and ask for the next drink. The
    /// result image is cleared 0.3 s later in every case.
    /// </summary>
    public IEnumerator OnCompleteResultDrinkChallengeMode()
    {
        TG_GenericSingelton<TG_EndlessModeManager>.Instance.lastChanceServe = false;
        yield return new WaitForEndOfFrame();

        if (TG_GenericSingelton<TG_EndlessModeManager>.Instance.GetCurrentGameState() == GameState.ENDLESS_MODE_INGAME)
        {
            TrashBrewAnimation();
            RequestDrink();
        }

        yield return new WaitForSeconds(0.3f); //magic number
        brewResultPanelUI.ResetDrinkImage();
    }

    private bool CheckDrink(List<TG_ScriptableIngredient> brewList)
    {
        bool result = false;

        int len = brewList.Count;

        // Needs the same count and the same ingredient assets in the same order: a request of A,
        // B, C rejects a brew of A, C, B.
        if (generateMode == GenerateMode.RandomIngredients) // RandomIngredients
        {
            if (len == randomRequestDrink.Count)
            {
                for (int i = 0; i < len; i++)
                {
                    if (brewList[i] != randomRequestDrink[i])
                    {
                        return result;
                    }
                }
                result = true;
            }
        }
        else if (generateMode == GenerateMode.PredefinedDrink) // PredefinedDrink
        {
            // Three ingredients must match base, primary and secondary in that order. One
            // ingredient passes only if it is the base and the predefined drink has no primary or
            // secondary. Any other count, two included, fails.
            if (len == 3)
            {
                if (brewList[0].ingredientType != predefiendRequestDrink.baseIngredient)
                {
                    return result;
                }
                if (brewList[1].ingredientType != predefiendRequestDrink.primaryIngredient)
                {
                    return result;
                }
                if (brewList[2].ingredientType != predefiendRequestDrink.secondaryIngredient)
                {
                    return result;
                }
            }
            else if (len == 1)
            {
                if (brewList[0].ingredientType != predefiendRequestDrink.baseIngredient)
                {
                    return result;
                }
                if (predefiendRequestDrink.primaryIngredient != TG_Static.Ingredients.none)
                {
                    return result;
                }
                if (predefiendRequestDrink.secondaryIngredient != TG_Static.Ingredients.none)
                {
                    return result;
                }
            }
            else
            {
                return result;
            }
            result = true;
        }
        else if (generateMode == GenerateMode.Stats1 || generateMode == GenerateMode.Stats2 || generateMode == GenerateMode.Stats3 || generateMode == GenerateMode.Stats4 || generateMode == GenerateMode.Stats5 || generateMode == GenerateMode.AllStats) // All Stats
        {
            // Each generated stat rule must hit its tier exactly. Stats not in the list are not
            // checked, and an empty list passes.
            for (int i = 0; i < statsRequestDrink.Count; i++)
            {
                DrinkStatRules req = statsRequestDrink[i];
                switch (req.statsType)
                {
                    case DrinkStatRules.StatsType.Sweet:
                        if (TG_DrinkManager.GetTier(sweetness) != req.valueTier)
                        {
                            return result;
                        }
                        break;
                    case DrinkStatRules.StatsType.Warm:
                        if (TG_DrinkManager.GetTier(warmth) != req.valueTier)
                        {
                            return result;
                        }
                        break;
                    case DrinkStatRules.StatsType.Bitter:
                        if (TG_DrinkManager.GetTier(bitterness) != req.valueTier)
                        {
                            return result;
                        }
                        break;
                    case DrinkStatRules.StatsType.Cool:
                        if (TG_DrinkManager.GetTier(coolness) != req.valueTier)
                        {
                            return result;
                        }
                        break;
                }
            }

            result = true;
        }
        else if (generateMode == GenerateMode.DrinkName) // DrinkName
        {
            // The brewed name must equal the requested name or contain it. Contains compares
            // case-sensitively, and RequestDrink title-cases the request.
            if (this.drinkName != this.drinkNameRequestDrink)
            {
                if (this.drinkName.Contains(drinkNameRequestDrink))
                {
                    result = true;
                    return result;
                }
            }
            else
            {
                result = true;
                return result;
            }
        }
        return result;
    }
    #region Request
    public void RequestDrink()
    {
        // Each request picks a new character and aims the cut-in camera at it before the balloon
        // is refilled.
        requestDrinkManager.RandomCharacter();
        requestDrinkManager.SetCameraPositionToBoneFaceSpine(cutInCamera, "MiddleRight");
        SetChatBallonDialogue("");
        if (generateMode == GenerateMode.RandomIngredients)
        {
            int randomDialogueIndex = Random.Range(0, requestDialogueType1Count);

            randomRequestDrink = requestDrinkManager.GenerateRandomDrink();
            // Reads exactly the first three generated ingredients and joins them as "A, B and C"
            // with the localized and.
            string value = $"{TG_DrinkManager.ingredientsBrewingLocList[randomRequestDrink[0].ingredientID]}, {TG_DrinkManager.ingredientsBrewingLocList[randomRequestDrink[1].ingredientID]} {andLocalization} {TG_DrinkManager.ingredientsBrewingLocList[randomRequestDrink[2].ingredientID]}";

            string chatBoxSentence = requestDrinkDialogueList[0][randomDialogueIndex].Replace("[VALUE]", value);
            SetChatBallonDialogue(chatBoxSentence);
        }
        else if (generateMode == GenerateMode.DrinkName)
        {
            int randomDialogueIndex = Random.Range(0, requestDialogueType2Count);
            #region ini
            bool isHot;
            #endregion

            #region isHotNormal
            // Random.Range(0, 1000) % 2 is 0 or 1, a coin flip between hot and not hot.
            isHot = System.Convert.ToBoolean(Random.Range(0, 1000) % 2);
            #endregion

            bool cantServeRandomIngredient;
            // Regenerates until the ingredients and the temperature do not form a predefined
            // drink, so the requested name comes from GenerateDrinkName.
            do
            {
                randomRequestDrink = requestDrinkManager.GenerateRandomDrink();

                List<TG_Static.Ingredients> glassIngredients = new List<TG_Static.Ingredients>();
                for (int i = 0; i < randomRequestDrink.Count; i++)
                {
                    glassIngredients.Add(randomRequestDrink[i].ingredientType);
                }

                TG_ScriptablePredefinedDrink temp = TG_Static.GetPredefinedDrinkScriptableObject(glassIngredients, isHot);
                cantServeRandomIngredient = temp == null ? false : true;
            }
            while (cantServeRandomIngredient);


            this.drinkNameRequestDrink = "";

            this.drinkNameRequestDrink = GenerateDrinkName(randomRequestDrink, isHot);

            // Title casing follows the current culture.
            this.drinkNameRequestDrink = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(this.drinkNameRequestDrink);

            string chatBoxSentence = requestDrinkDialogueList[1][randomDialogueIndex].Replace("[VALUE]", this.drinkNameRequestDrink);
            SetChatBallonDialogue(chatBoxSentence);
        }
        else if (generateMode == GenerateMode.PredefinedDrink)
        {
            // Predefined requests share the sentence list at index 1 with named-drink requests.
            int randomDialogueIndex = Random.Range(0, requestDialogueType2Count);

            predefiendRequestDrink = requestDrinkManager.GeneratePredefinedDrink();

            string drinkNameLocalization;

            // A missing or empty localization falls back to the asset's drinkName.
            TG_DrinkManager.predifiendDrinkLocList.TryGetValue(predefiendRequestDrink.drinkID, out drinkNameLocalization);

            if (string.IsNullOrEmpty(drinkNameLocalization))
            {
                drinkNameLocalization = this.predefiendRequestDrink.drinkName;
            }

            string chatBoxSentence = requestDrinkDialogueList[1][randomDialogueIndex].Replace("[VALUE]", drinkNameLocalization);
            SetChatBallonDialogue(chatBoxSentence);
        }
        else if (generateMode == GenerateMode.Stats1) // 1 Stats
        {
            int randomDialogueIndex = Random.Range(0, requestDialogueType3Count);
            RequestDrinkStats(1, randomDialogueIndex);
        }
        else if (generateMode == GenerateMode.Stats2) // 2 Stats
        {
            int randomDialogueIndex = Random.Range(0, requestDialogueType3Count);
            // Random.Range with ints excludes the upper bound. So Stats2 asks for 1 or 2 stats,
            // Stats3 for 1 to 3, Stats4 for 2 or 3, Stats5 for 3 and AllStats for 4.
            RequestDrinkStats(Random.Range(1, 3), randomDialogueIndex);
        }
        else if (generateMode == GenerateMode.Stats3) // 3 Stats
        {
            int randomDialogueIndex = Random.Range(0, requestDialogueType3Count);
            RequestDrinkStats(Random.Range(1, 4), randomDialogueIndex);
        }
        else if (generateMode == GenerateMode.Stats4) // 4 Stats
        {
            int randomDialogueIndex = Random.Range(0, requestDialogueType3Count);
            RequestDrinkStats(Random.Range(2, 4), randomDialogueIndex);
        }
        else if (generateMode == GenerateMode.Stats5)
        {
            int randomDialogueIndex = Random.Range(0, requestDialogueType3Count);
            RequestDrinkStats(3, randomDialogueIndex);
        }
        else if (generateMode == GenerateMode.AllStats) // All Stats
        {
            int randomDialogueIndex = Random.Range(0, requestDialogueType3Count);
            RequestDrinkStats(4, randomDialogueIndex);
        }
    }
    #endregion
    #region Local Methods
    public override void ReenableCanvasEndless()
    {
        // Shows the other glass mode canvas again and turns the in-game glass mode buttons back
        // on.
        TG_GenericSingelton<TG_CanvasUIManager>.Instance.SetActiveAnotherCanvasGlassBrewMode(true);
        EnableSmartPhoneBrewMode();
    }
    void RequestDrinkStats(int showStats, int randomDialogueIndex)
    {
        statsRequestDrink = requestDrinkManager.GenerateStatsDrink(showStats);
        string value = "";
        int len = statsRequestDrink.Count;
        for (int i = 0; i < len; i++)
        {
            // With three tiers A, B, C this builds "A, " then "B, " then the localized and plus "
            // C", giving "A, B, and C". Two tiers give "A, and B" and one gives just "A".
            value += (len > 1 && i == len - 1 ? andLocalization + " " : "") + statsRequestDrink[i].ConvertTierValueToTierString() + (i < len - 1 ? ", " : "");
        }
        string chatBoxSentence = requestDrinkDialogueList[2][randomDialogueIndex].Replace("[VALUE]", value);
        SetChatBallonDialogue(chatBoxSentence);
    }

    
    public void SetGenerateModeLevel(int level)
    {
        // No range check: the int maps to GenerateMode in declaration order.
        generateMode = (GenerateMode)level;
    }

    
    public void SetUpChallengeMode()
    {
        // Challenge mode hides the character select button and starts with a request. Free brew
        // mode instead loads the chosen character's responses and shows the button. Both set the
        // result panel buttons the same way.
        brewResultPanelUI.SetActiveTrashButton(true, false);
        brewResultPanelUI.SetActiveGiveItemButton(false, true);
        brewResultPanelUI.SetActiveRemainingTrashText(false);

        TG_GenericSingelton<TG_EndlessModeManager>.Instance.characterSelectManager.ToggleCharacterSelectButton(false);
        RequestDrink();
    }
    public void SetUpFreeBrewMode()
    {
        requestDrinkManager.SetFreeBrewModeCharacter();
        SetFreeBrewResponses(requestDrinkManager.FreeBrewCharacterData);
        TG_GenericSingelton<TG_EndlessModeManager>.Instance.characterSelectManager.ToggleCharacterSelectButton(true);
        brewResultPanelUI.SetActiveTrashButton(true, false);
        brewResultPanelUI.SetActiveGiveItemButton(false, true);
        brewResultPanelUI.SetActiveRemainingTrashText(false);
    }
    #endregion

    protected override bool CanEnableLatteArt()
    {
        // Latte art is offered only outside challenge mode.
        return TG_GenericSingelton<TG_EndlessModeManager>.Instance.gameMode != TG_EndlessModeManager.GameMode.CHALLENGEMODE;
    }
}
