/*
 * Builds the start-up scene in code, in a fixed order where later steps hold references to objects
 * made earlier. After SceneBasics and the expo build manager, it registers the main menu
 * background prefab and fills a database library manager from loaded assets. It then adds the
 * persistent managers and gives the audio manager its sources and named clips. Next come the
 * hidden change-screen transition hierarchy, the pop-ups, and the language choice screen.
 * TG_Initialize is made last, so the library and init screen it is handed already exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>The first scene: the managers kept across scenes, the libraries, the start-up and the first-run language choice.</summary>
    static void InitScene()
    {
        SceneBasics();
        // The expo build manager comes first, as it checks its build and removes itself before the start-up asks for it.
        new GameObject("ExpoBuildManager", typeof(TG_ExpoBuildManager));

        // The game content's main menu background, a prefab its data names
        DataAssets.Prefabs["MainMenuBackgroundUI"] = Engine.Prefab(() => Ui("MainMenuBackground", null, typeof(TG_MainMenuBackgroundUI)));
        // Unity runs Awake inside AddComponent, so the library fields assigned below are not yet
        // set during this component's Awake; only later callbacks see them.
        var library = new GameObject("DatabaseLibraryManager").AddComponent<TG_DatabaseLibraryManager>();
        library.gameContentData = DataAssets.Load<TG_GameContentDataScriptableObject>("MainGameContent");
        // The demo content field points at the same asset as the main content, so both modes read
        // one data set.
        library.gameContentDataDemo = library.gameContentData;
        library.gameContentDataLibrary = DataAssets.Load<TG_GameContentDataLibrary>("GameContentDataLibrary");
        library.achievementLibrarySO = DataAssets.Load<TG_AchievementLibrarySO>("AchievementLibrary");
        library.musicLibrarySO = DataAssets.Load<TG_MusicLibrarySO>("MusicLibrary");
        library.storiesLibrarySO = DataAssets.Load<TG_StoriesLibrarySO>("StoriesLibrary");
        library.ingredientLibrarySo = DataAssets.Load<TG_IngredientLibrarySO>("IngredientLibrary");
        library.predefinedDrinkLibrarySo = DataAssets.Load<TG_PredefinedDrinkLibrarySO>("PredefinedDrinkLibrary");
        library.inventoryItemLibrarySo = DataAssets.Load<TG_InventoryItemLibrary>("InventoryItemLibrary");

        // These managers get their component at construction and receive no wiring here, so they
        // start with their default field values.
        new GameObject("GameStateManager", typeof(TG_GameStateManager));
        new GameObject("PlatformManager", typeof(TG_PlatformManager));
        new GameObject("ModsManager", typeof(TG_ModsManager));
        new GameObject("DebugMode", typeof(TG_DebugMode));
        new GameObject("ControllerInputManager", typeof(TG_ControllerInputManager));

        var audio = new GameObject("AudioManager").AddComponent<TG_AudioManager>();
        // All four sources sit on the audio manager's own object: two in the normal BGM list, one
        // for ambience and one for effects.
        audio.normalBgmSources = new List<AudioSource> { audio.gameObject.AddComponent<AudioSource>(), audio.gameObject.AddComponent<AudioSource>() };
        audio.ambientBgmSources = new List<AudioSource> { audio.gameObject.AddComponent<AudioSource>() };
        audio.sfxSources = new List<AudioSource> { audio.gameObject.AddComponent<AudioSource>() };
        // Each list gets one clip built here with only its name set.
        audio.bgmList.Add(new AudioClip { name = "MainMenuTheme" });
        audio.openingCutsceneBgmList.Add(new AudioClip { name = "OpeningTheme" });
        audio.dailyCutsceneBgmList.Add(new AudioClip { name = "NightfallTheme" });

        // Hierarchy built below: Transition under ChangeScreen; Black and Loading under
        // Transition; PressAnyKey and LoadingInfo under Loading.
        var changeScreen = new GameObject("ChangeScreen", typeof(TG_ChangeScreen));
        var transition = Ui("Transition", changeScreen.transform, typeof(CanvasGroup), typeof(TG_TransitionController));
        var controller = transition.GetComponent<TG_TransitionController>();
        Set(controller, "blackCanvasGroup", Ui("Black", transition.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
        var loading = Ui("Loading", transition.transform, typeof(CanvasGroup));
        Set(controller, "loadingCanvasGroup", loading.GetComponent<CanvasGroup>());
        Set(controller, "loadingText", Label(loading.transform, "LoadingText", "LOADING"));
        var pressAnyKey = Ui("PressAnyKey", loading.transform);
        Set(controller, "pressAnyKeyPanel", pressAnyKey);
        var blink = Ui("PressAnyKeyText", pressAnyKey.transform, typeof(TG_PressAnyBlinkTextUI)).GetComponent<TG_PressAnyBlinkTextUI>();
        blink.blinkTextArea = Label(blink.transform, "Text", "");
        // Same blink duration as the main menu's press-any-key text.
        blink.blinkDuration = 0.6f;
        Set(controller, "pressAnyBlinkTextUI", blink);
        // between days the loading screen shows a drink of the game
        var info = Ui("LoadingInfo", loading.transform, typeof(TG_LoadingInfoManager), typeof(TG_LoadingInfoUIManager)).GetComponent<TG_LoadingInfoManager>();
        // Ui was given both manager types, so the UI manager is fetched from the same object as
        // the info manager.
        info.loadingInfoUIManager = info.GetComponent<TG_LoadingInfoUIManager>();
        info.loadingInfoUIManager.drinkImageUI = Ui("Drink", info.transform, typeof(TG_DrinkImageUI)).GetComponent<TG_DrinkImageUI>();
        Set(controller, "loadingInfoManager", info);
        // Deactivating Transition also hides Black, Loading and everything under them; the
        // controller still holds its references.
        transition.SetActive(false);
        // The change screen is linked only after the controller has all its parts.
        Set(changeScreen.GetComponent<TG_ChangeScreen>(), "transitionController", controller);

        // The pop-ups are built before the init screen and TG_Initialize.
        PopUps();

        var initScreen = new GameObject("InitScreen").AddComponent<TG_InitScreen>();
        initScreen.singeltonDestroyOnLoad = true;
        // The language menu is nested under a canvas that is itself a child of the init screen.
        var canvas = Ui("LanguageCanvas", initScreen.transform, typeof(Canvas));
        var menu = Ui("LanguageSetting", canvas.transform, typeof(TG_InitLanguageSettingMenu)).GetComponent<TG_InitLanguageSettingMenu>();
        var panel = Ui("LanguagePanel", menu.transform);
        Set(menu, "langugagePanel", panel);
        // Localized labels and buttons get an empty literal text plus a term; the arrow buttons
        // get only a literal symbol.
        Label(panel.transform, "Title", "", "generalUI/selectLanguage");
        Set(menu, "selectLanguagePanel", Ui("Language", panel.transform));
        menu.previousLanguageButton = Button(panel.transform, "PreviousLanguage", "<");
        menu.nextLanguageButton = Button(panel.transform, "NextLanguage", ">");
        menu.selectLanguageButton = Button(panel.transform, "SelectLanguage", "", "generalUI/select");
        Set(menu, "flagImage", Ui("Flag", panel.transform, typeof(Image)).GetComponent<Image>());
        // The init screen is handed the menu component, not a GameObject.
        initScreen.languageSettingGO = menu;

        // The Initialize object receives the library manager made above, the save/load flag set to
        // true, and the init screen.
        var initialize = new GameObject("Initialize").AddComponent<TG_Initialize>();
        Set(initialize, "_databaseLibraryManager", library);
        Set(initialize, "activeSaveLoadFeature", true);
        Set(initialize, "initScreen", initScreen);
    }

    /// <summary>The pop-ups of TG_PopUpManager, kept across scenes: hidden until a screen asks.</summary>
    static void PopUps()
    {
        // The pop-up manager's Canvas is on the same object, and each pop-up is created as a child
        // of that object.
        var manager = new GameObject("PopUpManager", typeof(Canvas), typeof(TG_PopUpManager)).GetComponent<TG_PopUpManager>();
        Set(manager, "popUpConfirmationUI", PopUp<TG_PopUpUI>(manager.transform, "ConfirmationPopUp"));
        // The load pop-up first gets the shared pop-up parts, then LoadPopUp adds its character
        // pictures.
        Set(manager, "popUpLoadUI", LoadPopUp(PopUp<TG_PopUpLoadUI>(manager.transform, "LoadPopUp")));
        Set(manager, "popUpLoadLastPlayedUI", PopUp<TG_PopUpLoadLastPlayedUI>(manager.transform, "LoadLastPlayedPopUp"));
    }

    /// <summary>The load pop-up shows the day's characters: one picture, copied for each more.</summary>
    static TG_PopUpLoadUI LoadPopUp(TG_PopUpLoadUI popUp)
    {
        var pictures = Ui("Characters", popUp.transform).transform;
        Set(popUp, "characterAppearingContainer", pictures);
        // The list starts with a single Image, which is parented inside the container.
        Set(popUp, "characterAppearingImage", new List<Image> { Ui("Character", pictures, typeof(Image)).GetComponent<Image>() });
        return popUp;
    }

    /// <summary>
    /// Builds the parts shared by every pop-up; the T : TG_PopUpUI constraint guarantees the canvas
    /// group, text and button fields exist on whatever subtype is added.
    /// </summary>
    static T PopUp<T>(Transform parent, string name) where T : TG_PopUpUI
    {
        // The CanvasGroup and T sit on one object, so the next line fetches the group from the
        // pop-up itself.
        var popUp = Ui(name, parent, typeof(CanvasGroup), typeof(T)).GetComponent<T>();
        popUp.popUpCanvasGroup = popUp.GetComponent<CanvasGroup>();
        popUp.popUpText = Ui("Text", popUp.transform, typeof(Text)).GetComponent<Text>();
        popUp.yesButton = Button(popUp.transform, "Yes", "", "generalUI/yes");
        popUp.noButton = Button(popUp.transform, "No", "", "generalUI/no");
        // Yes beside No, under the text
        (popUp.yesButton.transform.localPosition, popUp.noButton.transform.localPosition) = (new Vector3(-50, -150, 0), new Vector3(50, -150, 0));
        // Each pop-up is returned inactive.
        popUp.gameObject.SetActive(false);
        return popUp;
    }
}
