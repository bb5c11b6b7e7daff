/*
 * Builds the main menu scene in code. One MainMenuCanvas holds the TG_MainMenuManager and the
 * menu's screens. MainMenuScene creates the button panels, mods, episode switch and press-any-key
 * text, then calls helpers for options, extras, the save menu, profile select and name entry. Each
 * helper creates objects through Ui, Button and Label, fetches their components and hands them to
 * the manager or to the screen's own manager. Panel makes hidden screens whose component gets its
 * own object as its canvas panel, and GameButton links a TG_Button subtype to its UI Button.
 * Repeated items such as episodes, gallery and comic entries, achievements, mod rows and profile
 * slots are passed to Engine.Prefab as builder lambdas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static partial class SceneTable
{
    /// <summary>The main menu: press any key, the profile select, the name entry, the menu's buttons, options and extras.</summary>
    static void MainMenuScene()
    {
        SceneBasics();
        // Only the canvas transform is kept, since it is used solely as the parent for everything
        // below.
        var canvas = new GameObject("MainMenuCanvas", typeof(Canvas)).transform;
        var menu = Ui("MainMenuManager", canvas, typeof(TG_MainMenuManager)).GetComponent<TG_MainMenuManager>();
        Set(menu, "buildVersionText", Label(canvas, "BuildVersion", ""));
        // MenuPanel keeps the tuple order in buttonList: PlayButton is at index 0 and
        // ContinueButton at index 5.
        menu.mainMenuGamePanel = MenuPanel(canvas, "MainMenuButtons",
            ("PlayButton", "generalUI/playGame"), ("EndlessModeButton", "generalUI/endlessMode"), ("ExtrasButton", "generalUI/extras"),
            ("OptionsButton", "generalUI/options"), ("PrologueButton", "generalUI/prologue"), ("ContinueButton", "generalUI/continue"));
        menu.mainMenuGamePanelDemo = MenuPanel(canvas, "DemoMenuButtons", ("DemoPlayButton", "generalUI/playGame"), ("DemoOptionsButton", "generalUI/options"));
        // With no tuples, the params array is empty, so the expo panel gets an empty buttonList
        // rather than a null one.
        menu.mainMenuGamePanelExpo = MenuPanel(canvas, "ExpoMenuButtons");
        menu.closeGameButton = Button(canvas, "QuitButton", "", "generalUI/quit");
        menu.openModMenuButton = GameButton<TG_Button>(canvas, "ModsButton", "generalUI/mods");
        menu.modMenuPanel = ModMenu(canvas);
        // The chained assignment stores the episode screen in menu.switchEpisodeUI and also keeps
        // it in a local. Panel has already given it its own object as switchEpisodeCanvasPanel and
        // hidden it.
        var episodes = menu.switchEpisodeUI = Panel<TG_SwitchEpisodeUI>(canvas, "SwitchEpisodePanel", "switchEpisodeCanvasPanel");
        Set(episodes, "episodeButtonParentPanel", Ui("Episodes", episodes.transform).transform);
        Set(episodes, "episodeButtonPrefab", Engine.Prefab(() =>
        {
            // Called with a null parent, the button becomes the prefab's root. The episode
            // component is added to that same object, so GetComponent<Button> on the next line
            // finds it.
            var episode = Button(null, "Episode", null).gameObject.AddComponent<TG_EpisodeButtonUI>();
            Set(episode, "episodeButton", episode.GetComponent<Button>());
            Set(episode, "contentNameText", Label(episode.transform, "Name", ""));
            return episode.gameObject;
        }));
        (episodes.leftButton, episodes.rightButton) = (Button(episodes.transform, "EpisodeLeft", "<"), Button(episodes.transform, "EpisodeRight", ">"));
        Set(episodes, "backEpisodeButton", Button(episodes.transform, "EpisodeBack", "", "generalUI/back"));
        // A null term gives a button with no label of its own; the next line adds a separate child
        // label carrying the term.
        menu.switchEpisodeButton = GameButton<TG_ChangeEpisodeButton>(canvas, "SwitchEpisodeButton", null);
        Set(menu.switchEpisodeButton, "changeEpisodeText", Label(menu.switchEpisodeButton.transform, "Label", "", "generalUI/switchEpisode"));
        // The code calls InitSwitchEpisodeButton from nowhere: the scene makes the call, which wires the button and lists the game contents.
        menu.InitSwitchEpisodeButton();

        // The press-any-key panel the manager holds is the blinking text's own object.
        var press = Ui("PressAnyKey", canvas, typeof(TG_BlinkingText)).GetComponent<TG_BlinkingText>();
        press.blinkTextArea = Label(press.transform, "Text", "", "generalUI/pressAnyButtonPC");
        press.blinkDuration = 0.6f;
        menu.pressAnyKeyPanel = press.gameObject;

        Options(menu, canvas);
        Extras(menu, canvas);
        menu.saveMenuManager = SaveMenu(canvas, "LoadGame");

        // Profile select and name entry are built last; ProfileSelect needs only the canvas, not
        // the manager.
        ProfileSelect(canvas);
        NameEntry(menu, canvas);
    }

    /// <summary>
    /// The options screen: a manager object, a child panel carrying TG_OptionsButtonPanel, and one
    /// row per setting built by Row, with the back row doubling as the close button.
    /// </summary>
    static void Options(TG_MainMenuManager menu, Transform canvas)
    {
        var manager = Ui("Options", canvas, typeof(TG_OptionMainMenuManager)).GetComponent<TG_OptionMainMenuManager>();
        menu.optionMainMenuManager = manager;
        menu.optionCanvasPanel = Ui("OptionsPanel", manager.transform);
        // The options button panel is added to the same object the manager holds as
        // optionCanvasPanel.
        var panel = menu.optionCanvasPanel.AddComponent<TG_OptionsButtonPanel>();
        menu.optionButtonPanel = panel;
        // An options row: its label and, unless valueTerm is null, its value between < and >: a slider, hidden on other rows, or a text
        TG_OptionButtonContent Row(string name, string term, string valueTerm = "", bool slider = false)
        {
            var button = Button(panel.transform, name, "", term);
            var row = button.gameObject.AddComponent<TG_OptionButtonContent>();
            row.buttonComponent = button;
            row.minusButton = Button(row.transform, name + "Minus", "<");
            row.sliderValue = Ui(name + "Slider", row.transform, typeof(Slider)).GetComponent<Slider>();
            // Every row gets a slider, but it stays active only on slider rows, so other rows keep
            // an inactive one.
            row.sliderValue.gameObject.SetActive(slider);
            // Cases: Language ("generalUI/languageName") gets a value label and arrows; Music
            // (slider) gets the slider and arrows but no label; FullScreen (default "") gets a
            // value label with an empty term and arrows; OptionsBack (null) gets no label, and its
            // arrows and slider are hidden.
            if (!slider && valueTerm != null) row.textValue = Label(row.transform, name + "Value", "", valueTerm);
            row.plusButton = Button(row.transform, name + "Plus", ">");
            row.minusButton.gameObject.SetActive(valueTerm != null);
            row.plusButton.gameObject.SetActive(valueTerm != null);
            // Row appends to the panel's list, which is why that list must exist before the first
            // call.
            panel.buttonList.Add(row);
            return row;
        }
        // Must run before any Row call. There are ten rows in call order: Language at index 0 and
        // OptionsBack at index 9.
        panel.buttonList = new List<TG_OptionButtonContent>();
        manager.languageContent = Row("Language", "generalUI/language", "generalUI/languageName");
        // The flag is a child of the language row, not of the panel.
        manager.flagImage = Ui("Flag", manager.languageContent.transform, typeof(Image)).GetComponent<Image>();
        manager.bgmContent = Row("Music", "generalUI/musicVolume", slider: true);
        manager.sfxContent = Row("Sound", "generalUI/soundVolume", slider: true);
        manager.fullScreenContent = Row("FullScreen", "generalUI/fullScreen");
        manager.resolutionContent = Row("Resolution", "generalUI/resolution");
        manager.ambienceContent = Row("Ambience", "generalUI/ambienceVolume", slider: true);
        manager.textSpeedContent = Row("TextSpeed", "generalUI/textSpeed");
        manager.autoDialogueContent = Row("AutoDialogue", "generalUI/autoDialogue");
        manager.skipTextDialogueContent = Row("SkipText", "generalUI/skipText");
        // The speed list's order is SLOW, DEFAULT, FAST, so index 1 is DEFAULT.
        manager.dialogueSpeedList = new List<DialogueSpeed> { DialogueSpeed.SLOW, DialogueSpeed.DEFAULT, DialogueSpeed.FAST };
        // The back row is a full TG_OptionButtonContent with a null valueTerm, so it is listed in
        // buttonList like the other rows.
        menu.closeOptionButton = Row("OptionsBack", "generalUI/back", null);
        // Only the child panel is hidden; the Options object holding the manager stays active.
        menu.optionCanvasPanel.SetActive(false);
    }

    /// <summary>
    /// The extras screen: a button panel plus the gallery, comic and achievement screens, each a
    /// hidden child of the Extras object and handed to the extras component.
    /// </summary>
    static void Extras(TG_MainMenuManager menu, Transform canvas)
    {
        var extras = Ui("Extras", canvas, typeof(TG_ExtrasMenuPanelUI)).GetComponent<TG_ExtrasMenuPanelUI>();
        extras.extrasPanelRect = Ui("ExtrasPanel", extras.transform).GetComponent<RectTransform>();
        // The array holds four entries in this order; GalleryDLCButton reuses the gallery term.
        extras.extrasButton = new[]
        {
            MenuButton(extras.extrasPanelRect, "GalleryButton", "generalUI/gallery"), MenuButton(extras.extrasPanelRect, "AchievementsButton", "generalUI/achievements"),
            MenuButton(extras.extrasPanelRect, "ExtrasBackButton", "generalUI/back"), MenuButton(extras.extrasPanelRect, "GalleryDLCButton", "generalUI/gallery")
        };
        // The code opens the comics from no button of its own: the scene's comic button calls OpenComic.
        Button(extras.extrasPanelRect, "ComicButton", "", "generalUI/comic").onClick.AddListener(menu.OpenComic);
        // Hiding the button panel leaves the gallery, comic and achievement screens untouched;
        // Panel hides the first two and the achievements are hidden at the end.
        extras.extrasPanelRect.gameObject.SetActive(false);

        var gallery = Panel<TG_GalleryManager>(extras.transform, "GalleryPanel", "galleryCanvasPanel");
        Label(gallery.transform, "Title", "", "generalUI/gallery");
        Set(gallery, "galleryContentContainer", Ui("GalleryItems", gallery.transform).transform);
        // Each gallery item's "New" badge starts hidden under the item.
        Set(gallery, "prefabGalleryItem", Engine.Prefab(() =>
        {
            var item = GameButton<TG_GalleryDisplay>(null, "GalleryItem", null);
            item.notifImage = Ui("New", item.transform, typeof(Image)).GetComponent<Image>();
            Label(item.notifImage.transform, "Label", "", "generalUI/new");
            item.notifImage.gameObject.SetActive(false);
            return item.gameObject;
        }));
        (gallery.largeImage, gallery.largeImageButton) = LargeImage(gallery.transform, "GalleryLargeImage");
        (gallery.pageNumberText, gallery.leftButton, gallery.rightButton, gallery.backMainMenuButton) = Pages(gallery.transform, "Gallery");
        // The chained assignment on the next lines makes gallery.biggestImage and the big picture
        // component's bigPicture the same Image.
        var big = Ui("BigPicture", gallery.transform, typeof(TG_BigPictureGallery));
        gallery.biggestImageCanvasPanel = big;
        gallery.biggestImage = big.GetComponent<TG_BigPictureGallery>().bigPicture = Ui("Picture", big.transform, typeof(Image)).GetComponent<Image>();
        gallery.biggestGalleryDescriptionText = Label(big.transform, "Description", "");
        gallery.biggestGalleryPageText = Label(big.transform, "BigPicturePage", "");
        // The enlarged view's buttons are parented under this CanvasGroup, so its alpha and
        // interactable settings apply to all three.
        gallery.biggestButtonUICanvasGroup = Ui("BigPictureButtons", big.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        var bigButtons = gallery.biggestButtonUICanvasGroup.transform;
        (gallery.biggestImageLeftButton, gallery.biggestImageRightButton) = (Button(bigButtons, "BigPictureLeft", "<"), Button(bigButtons, "BigPictureRight", ">"));
        gallery.closeBiggestImageButton = Button(bigButtons, "BigPictureClose", "", "generalUI/back");
        extras.galleryManager = gallery;

        var comic = Panel<TG_ComicMenuManager>(extras.transform, "ComicPanel", "comicCanvasPanel");
        Label(comic.transform, "Title", "", "generalUI/comic");
        // The two comic assets are loaded by name, and the list keeps that order.
        Set(comic, "comicDataList", new List<TG_ScriptableComicData> { DataAssets.Load<TG_ScriptableComicData>("ComicFirstCup"), DataAssets.Load<TG_ScriptableComicData>("ComicRainyNight") });
        Set(comic, "comicContentContainer", Ui("ComicItems", comic.transform).transform);
        Set(comic, "prefabComicItem", Engine.Prefab(() => GameButton<TG_ComicDisplayUI>(null, "ComicItem", null).gameObject));
        (comic.largeImage, comic.largeImageButton) = LargeImage(comic.transform, "ComicLargeImage");
        (comic.pageNumberText, comic.leftButton, comic.rightButton, comic.backMainMenuButton) = Pages(comic.transform, "Comic");
        var reader = comic.biggestImageCanvasPanel = Ui("ComicReader", comic.transform);
        Set(comic, "comicTileText", Label(reader.transform, "ComicTitle", ""));
        var scroll = Ui("ComicScroll", reader.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
        Set(comic, "comicReadScrollRect", scroll);
        // The same RectTransform becomes the ScrollRect's content and is also handed to the comic
        // manager, so pages added there scroll.
        Set(comic, "comicReadContentContainer", scroll.content = Ui("ComicPages", scroll.transform).GetComponent<RectTransform>());
        Set(comic, "comicPrefab", Engine.Prefab(() => Ui("ComicPage", null, typeof(Image)).GetComponent<Image>()));
        var zoom = Ui("ComicZoom", reader.transform, typeof(Slider)).GetComponent<Slider>();
        // The slider's minValue keeps its default of 0, so zoom runs from 0 to 3.
        zoom.maxValue = 3;
        Set(comic, "zoomSliders", new[] { zoom });
        // Like GameButton<TG_Button>, but the label is a literal symbol with no term, and the
        // parent is always the reader.
        TG_Button ZoomButton(string name, string text)
        {
            var button = Button(reader.transform, name, text).gameObject.AddComponent<TG_Button>();
            button.button = button.GetComponent<Button>();
            return button;
        }
        Set(comic, "zoomInButton", ZoomButton("ComicZoomIn", "+"));
        Set(comic, "zoomOutButton", ZoomButton("ComicZoomOut", "-"));
        (comic.biggestImageLeftButton, comic.biggestImageRightButton) = (Button(reader.transform, "ComicPrevious", "<"), Button(reader.transform, "ComicNext", ">"));
        comic.closeBiggestImageButton = Button(reader.transform, "ComicClose", "", "generalUI/back");
        extras.comicMenuManager = comic;

        // Unlike the gallery and comic, the achievements screen is not built through Panel; it is
        // hidden directly once wired.
        var achievements = Ui("Achievements", extras.transform, typeof(TG_AchievementMenuManager)).GetComponent<TG_AchievementMenuManager>();
        var a = achievements.transform;
        Set(achievements, "achievementText", Label(a, "Title", "", "generalUI/achievements"));
        Set(achievements, "achievementProgressText", Label(a, "Progress", "", "generalUI/achievementProgress"));
        Set(achievements, "achievementProgressNumberText", Label(a, "ProgressNumber", ""));
        var icons = Ui("AchievementIcons", a, typeof(GridLayoutGroup));
        icons.GetComponent<GridLayoutGroup>().constraintCount = 1;
        // One object is passed twice: as its GridLayoutGroup and as the icon container GameObject.
        Set(achievements, "gridLayoutGroup", icons.GetComponent<GridLayoutGroup>());
        Set(achievements, "achievementIconContainer", icons);
        Set(achievements, "achievementIconPrefab", Engine.Prefab(() => GameButton<TG_AchievementIconUI>(null, "AchievementIcon", null)));
        Set(achievements, "achievementNameText", Ui("AchievementName", a, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        Set(achievements, "achievementDescriptionText", Ui("AchievementDescription", a, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        Set(achievements, "achievementHowToUnlockText", Ui("AchievementHowToUnlock", a, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        // Pages' first three results go into locals so they can be passed to Set; the fourth goes
        // straight into achievements.backButton.
        Text page;
        Button left, right;
        (page, left, right, achievements.backButton) = Pages(a, "Achievements");
        Set(achievements, "pageText", page);
        Set(achievements, "leftButton", left);
        Set(achievements, "rightButton", right);
        achievements.gameObject.SetActive(false);
        extras.achievementMenuManager = achievements;
        menu.extrasMenuPanel = extras;
    }

    /// <summary>The large picture of a gallery screen, a button that opens the full view.</summary>
    static (Image, Button) LargeImage(Transform parent, string name)
    {
        // The Image and the Button share one object, so clicking the picture fires the button.
        var image = Ui(name, parent, typeof(Image), typeof(Button));
        return (image.GetComponent<Image>(), image.GetComponent<Button>());
    }

    /// <summary>A paged screen's page number, its previous and next page buttons and its back button.</summary>
    static (Text, Button, Button, Button) Pages(Transform parent, string prefix) =>
        (Label(parent, prefix + "Page", ""), Button(parent, prefix + "Left", "<"), Button(parent, prefix + "Right", ">"), Button(parent, prefix + "Back", "", "generalUI/back"));

    /// <summary>The mod menu: all mods and the active ones, a row per mod, and its close button.</summary>
    static TG_ModManagerUI ModMenu(Transform canvas)
    {
        // Panel hands the mod screen its own object through the field named "canvas" and hides it.
        var mods = Panel<TG_ModManagerUI>(canvas, "ModsPanel", "canvas");
        Set(mods, "closeButton", Button(mods.transform, "ModsCloseButton", "", "generalUI/back"));
        // The all-mods list is stored both as allModListUI and as lastUITabActive. Only the
        // active-mods list is reorderable.
        Set(mods, "allModListUI", mods.lastUITabActive = ModList(mods.transform, "AllMods", false));
        Set(mods, "currentActiveModListUI", ModList(mods.transform, "ActiveMods", true));
        return mods;
    }

    /// <summary>A list of mods; the engine fills its content panel and a row's texts and images.</summary>
    static TG_ModContentListPanelUI ModList(Transform parent, string name, bool reorderable)
    {
        var list = Ui(name, parent, typeof(TG_ModContentListPanelUI)).GetComponent<TG_ModContentListPanelUI>();
        Set(list, "reorderable", reorderable);
        Set(list, "modlistItemUIPrefab", Engine.Prefab(() => GameButton<TG_ModListItemUI>(null, "ModRow", null)));
        return list;
    }

    /// <summary>
    /// Profile selection: a change-profile button placed directly on the canvas, plus a hidden
    /// panel with the list container, back button and slot prefab.
    /// </summary>
    static void ProfileSelect(Transform canvas)
    {
        var profiles = Ui("ProfileSelect", canvas, typeof(TG_ProfileUIManager)).GetComponent<TG_ProfileUIManager>();
        // The change-profile panel is parented to the canvas, not to the ProfileSelect object.
        profiles.changeProfilePanel = Ui("ChangeProfile", canvas);
        var change = GameButton<TG_ChangeProfileButton>(profiles.changeProfilePanel.transform, "ChangeProfileButton", null);
        profiles.welcomeProfileText = Label(change.transform, "Welcome", "");
        // The welcome label is one Text object, shared by the profile manager and the
        // change-profile button.
        Set(change, "welcomeText", profiles.welcomeProfileText);
        Set(change, "notYouText", Label(change.transform, "NotYou", "", "generalUI/notYou"));
        Set(profiles, "changeProfileButton", change);
        profiles.profileSelectCanvasPanel = Ui("ProfileSelectPanel", profiles.transform);
        profiles.profileListContainer = Ui("Profiles", profiles.profileSelectCanvasPanel.transform).transform;
        profiles.backButton = Button(profiles.profileSelectCanvasPanel.transform, "ProfileBackButton", "", "generalUI/back");
        profiles.profileSelectCanvasPanel.SetActive(false);
        // The slot prefab is built by ProfileSlot, passed as a method group.
        profiles.profileSloatUIPrefab = Engine.Prefab(ProfileSlot);
    }

    /// <summary>
    /// Name entry: the input field, a hidden empty-name warning, and the submit and back buttons,
    /// all inside the InputName panel.
    /// </summary>
    static void NameEntry(TG_MainMenuManager menu, Transform canvas)
    {
        var names = Ui("NameKeys", canvas, typeof(TG_NameKeys)).GetComponent<TG_NameKeys>();
        var panel = Ui("InputName", names.transform).transform;
        menu.inputNameCanvasPanel = panel.gameObject;
        Label(panel, "Title", "", "inputNameUI/enterName");
        Set(names, "playerNameInput", Ui("NameInput", panel, typeof(TG_CustomInputField)).GetComponent<TG_CustomInputField>());
        var warning = Ui("EmptyName", panel, typeof(Image));
        Label(warning.transform, "Text", "", "inputNameUI/emptyName");
        // The empty-name warning starts hidden and is handed over as its Image.
        warning.SetActive(false);
        Set(names, "noTextAimationImage", warning.GetComponent<Image>());
        names.submitNameButton = Button(panel, "SubmitName", "", "generalUI/ok");
        names.backMainMenuButton = Button(panel, "NameBackButton", "", "generalUI/back");
    }

    /// <summary>A screen of the menu, hidden until opened: the component's object is its canvas panel.</summary>
    static T Panel<T>(Transform parent, string name, string panelField) where T : Component
    {
        // For example, Panel<TG_GalleryManager>(…, "galleryCanvasPanel") hands the gallery manager
        // its own object under that field, then hides it before returning.
        var panel = Ui(name, parent, typeof(T));
        Set(panel.GetComponent<T>(), panelField, panel);
        panel.SetActive(false);
        return panel.GetComponent<T>();
    }

    /// <summary>
    /// With no tuples, the panel gets an empty list.
    /// </summary>
    static TG_MainMenuButtonPanel MenuPanel(Transform parent, string name, params (string name, string term)[] buttons)
    {
        var panel = Ui(name, parent, typeof(TG_MainMenuButtonPanel)).GetComponent<TG_MainMenuButtonPanel>();
        panel.buttonList = new List<TG_MainMenuButton>();
        foreach (var (button, term) in buttons) panel.buttonList.Add(MenuButton(panel.transform, button, term));
        return panel;
    }

    /// <summary>
    /// The button is created with null text; its visible label is a separate child carrying the
    /// term. Its arrow image is another child.
    /// </summary>
    static TG_MainMenuButton MenuButton(Transform parent, string name, string term)
    {
        var button = Button(parent, name, null);
        var menuButton = button.gameObject.AddComponent<TG_MainMenuButton>();
        menuButton.button = button;
        menuButton.textComponentToMove = Label(button.transform, "Label", "", term);
        menuButton.arrowImage = Ui("Arrow", button.transform, typeof(Image)).GetComponent<Image>();
        return menuButton;
    }

    /// <summary>A profile slot: its name, date and progress, or a new profile; flipped, its load and delete buttons.</summary>
    static GameObject ProfileSlot()
    {
        var slot = GameButton<TG_ProfileSlotFlipUI>(null, "ProfileSlot", null);
        var info = Ui("Info", slot.transform);
        Set(slot, "infoContentPanel", info);
        var profile = Ui("Profile", info.transform);
        Set(slot, "profilePanel", profile);
        Set(slot, "profileNameText", Label(profile.transform, "ProfileName", ""));
        Set(slot, "informationText", Label(profile.transform, "LastSaved", ""));
        Set(slot, "progressSlider", Ui("Progress", profile.transform, typeof(Slider)).GetComponent<Slider>());
        Set(slot, "currentPlayingPanel", Label(profile.transform, "CurrentPlaying", "", "generalUI/currentPlaying").gameObject);
        // The new-profile label is a sibling of the Profile panel inside Info, so the two can be
        // shown in turn.
        var create = Label(info.transform, "NewProfile", "", "generalUI/newProfile").gameObject;
        Set(slot, "createNewProfilePanel", create);
        var options = Ui("Options", slot.transform);
        Set(slot, "optionsContentPanel", options);
        slot.loadProfileButton = GameButton<TG_Button>(options.transform, "LoadProfile", "generalUI/load");
        slot.deleteProfileButton = GameButton<TG_Button>(options.transform, "DeleteProfile", "generalUI/delete");
        // The load and delete buttons start hidden inside Options.
        options.SetActive(false);
        return slot.gameObject;
    }

    /// <summary>A button with the game's TG_Button on it, labelled by the term.</summary>
    static T GameButton<T>(Transform parent, string name, string term) where T : TG_Button
    {
        // The literal text depends on the term. For "generalUI/mods", Button gets "" and the term;
        // for a null term, it gets null for both and so has no own label.
        var button = Button(parent, name, term == null ? null : "", term).gameObject.AddComponent<T>();
        button.button = button.GetComponent<Button>();
        return button;
    }
}
