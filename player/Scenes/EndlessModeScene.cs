/*
 * Assembles the endless mode scene in code. EndlessModeScene builds the shared canvases, creates
 * the endless manager and fills its slots from helper builders, each returning the component it
 * made. The builders cover the brewing with its request manager, the mode select, status and
 * result panels, character select, latte art, the phone and a pause menu. References into
 * non-public members go through Set, and members this scene leaves without an object go through
 * Empty. The status, end-run and character-select panels are deactivated inside their builders,
 * while the mode select and result panels stay as created.
 */
using System.Collections.Generic;
using Fungus;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>Endless mode: the mode select, the brewing with a customer's request, the status and result panels, the latte art, the phone and the pause menu.</summary>
    static void EndlessModeScene()
    {
        SceneBasics();
        // Of the five transforms, inGame receives the background and the character spawn point, ui
        // the panels, and pause only the pause menu's panels.
        var (canvases, inGame, ui, pause, latteArtCanvas) = GameCanvases();
        Set(canvases, "inGameBackground", Ui("Background", inGame, typeof(Image)));

        var manager = new GameObject("EndlessModeManager").AddComponent<TG_EndlessModeManager>();
        manager.singeltonDestroyOnLoad = true;
        manager.blackScreenImage = Ui("BlackScreen", ui, typeof(Image), typeof(CanvasGroup));
        // EndlessBrewing takes inGame as well as ui, because the customer's spawn point is placed
        // under inGame.
        manager.drinkManager = EndlessBrewing(inGame, ui);
        manager.endlessModeUIManager = EndlessUI(ui);
        manager.endlessModeDialogManager = new GameObject("EndlessModeDialogManager").AddComponent<TG_EndlessModeDialogManager>();
        manager.latteArtManager = LatteArt(latteArtCanvas);
        manager.characterSelectManager = CharacterSelect(ui);
        manager.cameraManager = new GameObject("CameraManager").AddComponent<TG_CameraManager>();
        manager.rainParticleManager = new GameObject("RainParticleManager").AddComponent<TG_RainParticleManager>();
        manager.backgroundAnimationManager = new GameObject("BackgroundAnimationManager").AddComponent<TG_BackgroundAnimationManager>();
        manager.smartPhoneManager = Phone(ui);
        // Empty runs after Phone, so it acts on whatever Phone left in smartphoneDateText.
        Empty(manager.smartPhoneManager, "smartphoneDateText");
        manager.optionsUIManager = PauseMenu(pause, ui);

        // This SayDialog is not handed to any manager here; Writer and DialogInput sit on the same
        // object, and its name and story labels start empty.
        var say = Ui("SayDialog", ui, typeof(SayDialog), typeof(Writer), typeof(DialogInput)).GetComponent<SayDialog>();
        Set(say, "nameText", Label(say.transform, "NameText", ""));
        Set(say, "storyText", Label(say.transform, "StoryText", ""));
    }

    /// <summary>The pause menu of endless mode (the demo build's panel: resume, options, quit to the main menu) and its options rows.</summary>
    static TG_OptionsUIManager PauseMenu(Transform pause, Transform ui)
    {
        var options = Ui("PauseMenu", pause, typeof(TG_OptionsUIManager)).GetComponent<TG_OptionsUIManager>();
        // Endless mode has only the demo pause panel, so the normal and expo panel members and the
        // dialogue manager are passed to Empty.
        Empty(options, "dialogueManager");
        Empty(options, "inGamePausePanelNormal");
        Empty(options, "inGamePausePanelExpo");
        // The pause button goes under ui, unlike the panels, which sit under pause.
        options.pauseGameButton = Button(ui, "PauseButton", null);
        options.pauseOverlayPanel = Ui("PauseOverlay", options.transform, typeof(Image));
        // With save false, PausePanel lists resume, options and quit, and passes its save and load
        // members to Empty; quit is labelled with the main menu term.
        options.inGamePausePanelDemo = PausePanel(options, "PausePanel", false, "QuitToMainMenuButton", "generalUI/mainMenu");
        // With day false, only the three volume rows are built, and the text speed, auto dialogue
        // and skip text members are passed to Empty.
        OptionsRows(options, false);
        return options;
    }

    /// <summary>The brew canvas of endless mode: the customer's chat balloon, the ingredients, reset, hot/cold and the glass with serve, trash and latte art.</summary>
    static TG_EndlessModeDrinkManager EndlessBrewing(Transform inGame, Transform ui)
    {
        var drink = Brewing<TG_EndlessModeDrinkManager>(ui);
        // The balloon is a child of the brew object, and its label is a child of the balloon.
        var balloon = Ui("ChatBalloon", drink.transform).transform;
        Set(drink, "chatBallonCanvas", balloon);
        Set(drink, "chatBallonBrewingText", Label(balloon, "ChatBalloonText", ""));
        Set(drink, "backgroundBlackLayerBrewImage", Ui("BrewBlackLayer", drink.transform, typeof(Image)).GetComponent<Image>());

        // The request manager is its own root object, reachable from the brew manager only through
        // requestDrinkManager.
        var request = new GameObject("RequestDrinkManager").AddComponent<TG_EndlessModeRequestDrinkManager>();
        drink.requestDrinkManager = request;
        Set(request, "objectCharacterSpawnCanvas", inGame.gameObject);
        // Customers spawn under inGame, at a CharacterPosition child of that canvas.
        Set(request, "stageCharacterSpawn", Ui("CharacterPosition", inGame).transform);
        // The factory returns the GameObject, with SkeletonAnimation and TG_CharacterSpineData on
        // that same object and skeletonAnimation pointing at it.
        var character = Engine.Prefab(() =>
        {
            var spine = Ui("Character", null, typeof(SkeletonAnimation), typeof(TG_CharacterSpineData)).GetComponent<TG_CharacterSpineData>();
            spine.skeletonAnimation = spine.GetComponent<SkeletonAnimation>();
            return spine.gameObject;
        });
        character.GetComponent<SkeletonAnimation>().skeletonDataAsset = null;
        Set(request, "characterPrefab", character);
        Empty(request, "characterSpawn");
        Set(request, "freeBrewCharacterData", DataAssets.Load<TG_ScriptableCharacterData>("CharacterRen"));
        // The base ingredients are exactly two, coffee then chocolate, in that order.
        Set(request, "baseIngredients", new List<TG_ScriptableIngredient> { DataAssets.Load<TG_ScriptableIngredient>("IngredientCoffee"), DataAssets.Load<TG_ScriptableIngredient>("IngredientChocolate") });
        // The new List copies the library's DataList, so adding to or removing from the request's
        // list leaves the asset's list as it was.
        Set(request, "ingredients", new List<TG_ScriptableIngredient>(DataAssets.Load<TG_IngredientLibrarySO>("IngredientLibrary").DataList));
        Set(request, "_predefinedDrinksLibrarySo", DataAssets.Load<TG_PredefinedDrinkLibrarySO>("PredefinedDrinkLibrary"));
        // The same asset name, EndlessCharacterPool, is loaded for the character select.
        Set(request, "characterListLibrarySo", DataAssets.Load<TG_CharacterDataLibrarySO>("EndlessCharacterPool"));
        return drink;
    }

    /// <summary>The endless mode's own panels: mode select, timer and order counts, result, end run.</summary>
    static TG_EndlessModeUIManager EndlessUI(Transform ui)
    {
        var endless = Ui("EndlessUI", ui, typeof(TG_EndlessModeUIManager)).GetComponent<TG_EndlessModeUIManager>();
        endless.blackPanel = Ui("LoadingBlackPanel", endless.transform, typeof(Image));
        // The status panel holds three child panels: timer, orders and time added.
        var status = Ui("StatusPanel", endless.transform, typeof(TG_EndlessModeStatusPanel)).GetComponent<TG_EndlessModeStatusPanel>();
        endless.inGameStatusPanel = status;
        status.timerPanel = Ui("TimerPanel", status.transform);
        status.statusOrderPanel = Ui("OrdersPanel", status.transform);
        status.timeAddedNotificationPanel = Ui("TimeAdded", status.transform);
        // These labels sit under the status panel's children, but the references are kept on the
        // endless manager itself.
        Set(endless, "timerText", Label(status.timerPanel.transform, "Timer", ""));
        Set(endless, "timerBar", Ui("TimerBar", status.timerPanel.transform, typeof(Image)).GetComponent<Image>());
        Set(endless, "correctOrderText", Label(status.statusOrderPanel.transform, "CorrectOrders", ""));
        Set(endless, "wrongOrderText", Label(status.statusOrderPanel.transform, "WrongOrders", ""));
        Set(endless, "timerAddedPanel", status.timeAddedNotificationPanel.transform);
        Set(endless, "timerAdedText", Label(status.timeAddedNotificationPanel.transform, "TimeAddedText", ""));

        // The mode select holds the two mode buttons, each with a lock overlay, and a button back
        // to the main menu.
        endless.otptionsGameModePanel = Ui("SelectModePanel", endless.transform);
        Set(endless, "freeBrewModeButton", ModeButton(endless.otptionsGameModePanel.transform, "FreeBrewButton", "endlessModeUI/freeBrew"));
        Set(endless, "challengeModeButton", ModeButton(endless.otptionsGameModePanel.transform, "ChallengeButton", "endlessModeUI/challenge"));
        Set(endless, "backToMainMenuButton", Button(endless.otptionsGameModePanel.transform, "BackToMainMenuButton", null, "generalUI/mainMenu"));

        endless.resultPanel = Ui("ResultPanel", endless.transform);
        Set(endless, "correctOrderResultText", Label(endless.resultPanel.transform, "CorrectResult", ""));
        Set(endless, "wrongOrderResultText", Label(endless.resultPanel.transform, "WrongResult", ""));
        // back and continue side by side under the results
        var back = Button(endless.resultPanel.transform, "BackToSelectModeButton", null, "generalUI/back");
        var next = Button(endless.resultPanel.transform, "ContinueButton", null, "generalUI/continue");
        (back.transform.localPosition, next.transform.localPosition) = (new Vector3(0, -100, 0), new Vector3(100, -100, 0));
        Set(endless, "backToSelectModeButton", back);
        Set(endless, "continueNextLevelButton", next);
        var endRun = Ui("EndRunPanel", endless.transform);
        Set(endless, "endRunButton", Button(endRun.transform, "EndRunButton", null, "endlessModeUI/endRun"));
        // The end-run panel and its button start hidden.
        endRun.SetActive(false);
        // The status panel starts hidden, so the timer and order counts are not visible while the
        // mode select shows.
        status.gameObject.SetActive(false);
        return endless;
    }


    /// <summary>
    /// Builds a mode button through GameButton and gives it a Lock child as lockPanel; the lock's
    /// visibility is left as created.
    /// </summary>
    static TG_SelectModeEndlessModeButton ModeButton(Transform parent, string name, string term)
    {
        var button = GameButton<TG_SelectModeEndlessModeButton>(parent, name, term);
        button.lockPanel = Ui("Lock", button.transform);
        return button;
    }

    /// <summary>Free brew's character select: an item prefab for each unlocked character of the pool.</summary>
    static TG_CharacterSelectManager CharacterSelect(Transform ui)
    {
        var select = Ui("CharacterSelect", ui, typeof(TG_CharacterSelectManager)).GetComponent<TG_CharacterSelectManager>();
        Set(select, "_openCharacterSelectButton", Button(select.transform, "CharacterSelectButton", null));
        // The open button is read back through OpenCharacterSelectButton and hidden straight after
        // it is set.
        select.OpenCharacterSelectButton.gameObject.SetActive(false);
        // The panel holds the close button and the container that character items go into.
        var panel = Ui("CharacterSelectPanel", select.transform);
        Set(select, "_characterSelectCanvas", panel);
        Set(select, "_closeCharacterSelectButton", Button(panel.transform, "CloseCharacterSelectButton", null));
        Set(select, "characterItemContainer", Ui("Characters", panel.transform).transform);
        Set(select, "_characterDataPoolLibrarySo", DataAssets.Load<TG_CharacterDataLibrarySO>("EndlessCharacterPool"));
        // Each item prefab has its Image and Button on the item's own object, and the item
        // references both.
        Set(select, "prefabCharacterItem", Engine.Prefab(() =>
        {
            var item = Ui("CharacterItem", null, typeof(Image), typeof(Button), typeof(TG_CharacterSelectItemUI)).GetComponent<TG_CharacterSelectItemUI>();
            Set(item, "characterImage", item.GetComponent<Image>());
            Set(item, "characterButton", item.GetComponent<Button>());
            return item;
        }));
        // Only the panel is hidden; the select component and its hidden open button stay in the
        // scene.
        panel.SetActive(false);
        return select;
    }
}
