using System.Collections.Generic;
using _TorroVia.CoffeeTalk2.ChatLog;
using Com.TheFallenGames.OSA.CustomParams;
using Fungus;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>The café: the game manager with its sub-managers, the day flowcharts with the characters and stage, the dialogue,
    /// the newspaper, the brewing, the phone and the pause menu.</summary>
    static void InGameScene()
    {
        SceneBasics();
        var (canvases, inGame, ui, pause, latteArtCanvas) = GameCanvases();

        var flowcharts = new List<Flowchart>();
        foreach (var name in new[] { "Day1Flowchart", "Day2Flowchart", "DayAfterCreditsFlowchart", "EndDayFlowchart" })
        {
            var go = new GameObject(name);
            // the flowcharts the manager holds itself, at the end of a day and after the credits, stay active
            go.SetActive(name == "EndDayFlowchart" || name == "DayAfterCreditsFlowchart");
            flowcharts.Add(go.AddComponent<Flowchart>());
        }
        var stage = Ui("Stage", inGame, typeof(Stage)).GetComponent<Stage>();
        stage.Positions.Add((RectTransform)Ui("Left", stage.transform).transform);
        stage.Positions.Add((RectTransform)Ui("Right", stage.transform).transform);
        // the characters the day's lines name, and the barista
        CharacterSpine Character(string name)
        {
            var character = new GameObject(name).AddComponent<CharacterSpine>();
            character.NameText = character.dialogueNameId = name;
            return character;
        }
        Character("Aiko").characterData = DataAssets.Load<TG_ScriptableCharacterData>("CharacterAiko");
        Character("Ren").characterData = DataAssets.Load<TG_ScriptableCharacterData>("CharacterRen");

        var saveLoad = new GameObject("SaveLoadInGameManager").AddComponent<TG_SaveLoadInGameManager>();
        saveLoad.flowcharts = flowcharts;
        saveLoad.afterCreditsFlowchart = flowcharts[2];
        saveLoad.endDayFlowchart = flowcharts[3];
        saveLoad.baristaData = Character("Barista");

        var game = new GameObject("GameManager").AddComponent<TG_GameManager>();
        game.singeltonDestroyOnLoad = true;
        game.saveLoadInGameManager = saveLoad;
        game.blackScreenImage = Ui("BlackScreen", ui, typeof(Image), typeof(CanvasGroup));
        game.drinkManager = Brewing<TG_DrinkManager>(ui);
        game.dialogueManager = Dialogue(ui, game.drinkManager);
        game.newspaperManager = Newspaper(ui);
        game.smartPhoneManager = Phone(ui);
        game.optionsUIManager = PauseMenu(pause);
        game.saveMenuManager = SaveMenu(pause, "SaveLoad");
        Set(game.optionsUIManager, "dialogueManager", game.dialogueManager);
        game.newspaperManager.newspaperApp = game.smartPhoneManager.newsPaperScreenPanel;
        game.ToBeContinuedScreen = Ui("ToBeContinued", ui);
        game.ToBeContinuedText = Label(game.ToBeContinuedScreen.transform, "ToBeContinuedText", "To be continued").gameObject;
        game.ToBeContinuedButton = Button(game.ToBeContinuedScreen.transform, "ToBeContinuedButton", null);
        game.ToBeContinuedScreen.SetActive(false);
        game.thankYouScreen = Ui("ThankYou", ui);
        game.thankYouButton = Button(game.thankYouScreen.transform, "ThankYouButton", null);
        game.wishListUsButton = Button(game.thankYouScreen.transform, "WishlistButton", null);
        game.thankYouScreen.SetActive(false);
        game.rainParticleManager = new GameObject("RainParticleManager").AddComponent<TG_RainParticleManager>();
        // the street behind the café, where cars and walkers cross
        game.backgroundAnimationManager = new GameObject("BackgroundAnimationManager").AddComponent<TG_BackgroundAnimationManager>();
        Set(game.backgroundAnimationManager, "carPrefabs", new List<GameObject> { Engine.Prefab(() => new GameObject("Car")) });
        Set(game.backgroundAnimationManager, "walkingPrefabs", new List<GameObject> { Engine.Prefab(() => new GameObject("Walker")) });
        game.chatLogManager = ChatLog(ui);
        game.cameraManager = new GameObject("CameraManager").AddComponent<TG_CameraManager>();
        Set(game.cameraManager, "stage", stage);
        game.inGameLocalizationManager = new GameObject("InGameLocalizationManager").AddComponent<TG_InGameLocalizationManager>();
        game.inGameLocalizationManager.localization = game.inGameLocalizationManager.gameObject.AddComponent<Localization>();
        Set(game.inGameLocalizationManager, "defLocalizationFileNames", new[] { "inGameLocalization.csv" });
        game.latteArtManager = LatteArt(latteArtCanvas);
        Inventory(ui, saveLoad);
        var comic = new GameObject("ComicPanelManager").AddComponent<TG_ComicPanelManager>();
        comic.singeltonDestroyOnLoad = true;
        var comicCanvas = Ui("ComicPanelCanvas", ui);
        Set(comic, "comicPanelCanvas", comicCanvas);
        Set(comic, "comicLayoutParent", comicCanvas.transform);
        comicCanvas.SetActive(false);
        Empty(comic, "currentComicLayout");
        // the comic layout the day's data names, with the animation that opens and closes it
        DataAssets.Prefabs["ComicLayoutCounter"] = Engine.Prefab(() =>
        {
            var layout = Ui("ComicLayoutCounter", null, typeof(TG_ComicPanelCustomAnimationHydeFreyaLua), typeof(TG_ComicPanelLayoutUI));
            Set(layout.GetComponent<TG_ComicPanelLayoutUI>(), "comicPanelAnimation", layout.GetComponent<ComicPanelAnimationBase>());
            return layout;
        });
        new GameObject("LightManager").AddComponent<TG_LightManager>().singeltonDestroyOnLoad = true;
        AfterTheEnding(game, ui);
    }

    /// <summary>After the ending: the credits over the last scene, a story arc's pictures with each, and the notice that sends the player to the main menu.</summary>
    static void AfterTheEnding(TG_GameManager game, Transform ui)
    {
        var credits = Ui("CreditsEndGame", ui, typeof(TG_CreditsEndGameManager)).GetComponent<TG_CreditsEndGameManager>();
        var text = Ui("CreditText", credits.transform, typeof(TG_EndingItem)).GetComponent<TG_EndingItem>();
        text.creditsText = Label(text.transform, "Text", "");
        var pictures = Ui("CreditPictures", credits.transform, typeof(TG_EndingItem)).GetComponent<TG_EndingItem>();
        pictures.endingImages = new List<Image> { Ui("Background", pictures.transform, typeof(Image)).GetComponent<Image>(), Ui("Ending", pictures.transform, typeof(Image)).GetComponent<Image>() };
        Set(credits, "textItem", text);
        Set(credits, "imageItem", pictures);
        credits.gameObject.SetActive(false);
        game.creditsEndGameManager = credits;

        var notice = Ui("EndingNotification", ui, typeof(TG_EndingNotificationManager), typeof(TG_EndingNotificationUIManager));
        var panel = Ui("EndingNotificationPanel", notice.transform, typeof(CanvasGroup));
        Set(notice.GetComponent<TG_EndingNotificationUIManager>(), "_endGameNotificationPanel", panel);
        Set(notice.GetComponent<TG_EndingNotificationUIManager>(), "_canvasGroup", panel.GetComponent<CanvasGroup>());
        Set(notice.GetComponent<TG_EndingNotificationUIManager>(), "_notificationText", Label(panel.transform, "EndingNotificationText", ""));
        panel.SetActive(false);
        // the first notice whose rules pass: the ending seen again, else the first time
        EndingNotificationData Notice(string term, GameCompletedRule cleared)
        {
            var data = new EndingNotificationData();
            Set(data, "_endingLocalizationKey", term);
            Set(data, "_conditionRuleList", new List<ConditionRule> { new ConditionRule { gameCompletedRequirement = cleared } });
            return data;
        }
        var manager = notice.GetComponent<TG_EndingNotificationManager>();
        Set(manager, "_endingNotificationUIManager", notice.GetComponent<TG_EndingNotificationUIManager>());
        Set(manager, "_endingNotificationDataList", new List<EndingNotificationData> { Notice("endingUI/endingNotificationAgain", GameCompletedRule.YES), Notice("endingUI/endingNotification", GameCompletedRule.ANY) });
        game._notificationManager = manager;
    }

    /// <summary>The dialogue: the say dialog in its balloon, the fast-forward and auto buttons, the story's pictures.</summary>
    static TG_DialogueManager Dialogue(Transform ui, TG_DrinkManager drink)
    {
        var dialogue = new GameObject("DialogueManager").AddComponent<TG_DialogueManager>();
        dialogue.drinkManager = drink;
        var balloon = Ui("DialogueBalloon", ui, typeof(TG_SayDialog)).GetComponent<TG_SayDialog>();
        var say = Ui("SayDialog", balloon.transform, typeof(SayDialog), typeof(Writer), typeof(DialogInput), typeof(Canvas)).GetComponent<SayDialog>();
        Set(say, "nameText", Label(say.transform, "NameText", ""));
        Set(say, "storyText", Label(say.transform, "StoryText", ""));
        balloon.saydialog = say;
        balloon.panelRectTranform = (RectTransform)Ui("Panel", balloon.transform, typeof(Image)).transform;
        balloon.pointerRectTranform = (RectTransform)Ui("Pointer", balloon.transform, typeof(Image)).transform;
        dialogue.sayDialogues = new List<SayDialog> { say };
        dialogue.fastFowardButton = GameButton<TG_FastFowardButton>(ui, "FastForwardButton", null);
        dialogue.autoDialogueButton = GameButton<TG_AutoDialogueButton>(ui, "AutoDialogueButton", null);
        // the picture the story shows over the dialogue, hidden until then
        dialogue.showImageUI = Ui("ShowImage", ui, typeof(TG_ShowImageUI)).GetComponent<TG_ShowImageUI>();
        var picture = Ui("Picture", dialogue.showImageUI.transform);
        Set(dialogue.showImageUI, "imageGameObject", picture);
        Set(dialogue.showImageUI, "image", Ui("Image", picture.transform, typeof(Image)).GetComponent<Image>());
        picture.SetActive(false);
        return dialogue;
    }

    /// <summary>The inventory: its button; the drawer, hidden until opened, with the shelf its items lie on; the tray that rises over the
    /// drawer's front while a drink waits, where an item is dropped to give it; the view of an item got; the days' give-item responses.</summary>
    static void Inventory(Transform ui, TG_SaveLoadInGameManager saveLoad)
    {
        var inventory = new GameObject("InventoryManager").AddComponent<TG_InventoryManager>();
        inventory.singeltonDestroyOnLoad = true;
        // the items, which the day's data names too
        Set(inventory, "_inventory", new GameObject("Inventory").AddComponent<TG_Inventory>());
        var drawer = Ui("InventoryUI", ui, typeof(Canvas), typeof(GraphicRaycaster), typeof(TG_InventoryUIManager)).GetComponent<TG_InventoryUIManager>();
        Set(inventory, "_inventoryUIManager", drawer);
        Set(drawer, "_inventoryManager", inventory);
        Set(drawer, "inventoryOpenButton", Button(ui, "InventoryButton", "Items"));
        var panel = Ui("InventoryPanel", drawer.transform).transform;
        Set(drawer, "panel", panel);
        // the drawer's images lie under the tray, where a held item is let go
        Set(drawer, "backgroundImage", Ui("Background", panel, typeof(Image)).GetComponent<Image>());
        RectTransform Rect(string name, Transform parent, float width, float height, float y, params System.Type[] components)
        {
            var rect = (RectTransform)Ui(name, parent, components).transform;
            rect.sizeDelta = new Vector2(width, height);
            rect.anchoredPosition = new Vector2(0, y);
            return rect;
        }
        var box = Rect("Drawer", panel, 800, 300, 0, typeof(Image));
        Set(drawer, "drawerRectTransform", box);
        var inside = Rect("InsideDrawer", box, 800, 260, 0);
        Set(drawer, "insideDrawerRectTransform", inside);
        Set(drawer, "instantiatePanel", inside);
        var overlay = Ui("DrawerOverlay", box, typeof(Image));
        overlay.SetActive(false);
        Set(drawer, "drawerOverlayPanel", overlay.GetComponent<Image>());
        // the tray's top edge lies just under the shelf: one step down with an item held puts it on the tray
        var tray = Rect("Tray", Rect("TrayArea", panel, 800, 160, -85), 800, 160, 0, typeof(Image), typeof(TG_InventoryDropItemUI)).GetComponent<TG_InventoryDropItemUI>();
        tray.gameObject.tag = TG_InventoryItemUI.DROPPABLE_INVENTORY_TAG;
        var trayButtons = Rect("TrayButtons", tray.transform, 800, 40, -110);
        Set(tray, "backButton", Button(trayButtons, "TrayBack", "", "generalUI/back"));
        Set(tray, "discardButton", Button(trayButtons, "TrayDiscard", null));
        Set(tray, "proceedButton", Button(trayButtons, "TrayProceed", null));
        Set(drawer, "_inventoryDropItemUI", tray);
        Empty(drawer, "_showImageUI");
        Set(drawer, "inventoryCloseButton", Button(panel, "InventoryClose", "", "generalUI/back"));
        var blocker = Ui("BlockDraggable", panel, typeof(Image));
        blocker.SetActive(false);
        Set(drawer, "blockDraggablePanel", blocker.GetComponent<Image>());
        Set(drawer, "inventoryItemUIPrefab", Engine.Prefab(() =>
        {
            var item = Ui("InventoryItem", null, typeof(Image), typeof(TG_InventoryItemUI)).GetComponent<TG_InventoryItemUI>();
            Set(item, "_rectTransform", item.transform);
            return item;
        }));

        // under the manager, so that the manager wakes before the view asks for it
        var getItem = Ui("GetItem", inventory.transform, typeof(TG_GetItemUIManager)).GetComponent<TG_GetItemUIManager>();
        Set(inventory, "_getItemUIManager", getItem);
        Set(getItem, "itemAreaRectTransform", Rect("Shelf", inside, 680, 0, 0));

        // a day's responses wake with the day that needs them, the wrong-item ones are always there; the day flowcharts stay last
        foreach (var name in new[] { "Day2FlowchartGiveItemReactions", TG_GiveItemResponseManager.GENERIC_WRONG_ITEM_FLOWCHART })
        {
            var responses = new GameObject(name);
            responses.SetActive(!name.StartsWith("Day"));
            saveLoad.flowcharts.Insert(0, responses.AddComponent<Flowchart>());
        }
    }

    /// <summary>The chat log: its button, and its panel with the lines said so far.</summary>
    static TG_ChatLogManager ChatLog(Transform ui)
    {
        var chatLog = Ui("ChatLog", ui, typeof(TG_ChatLogManager)).GetComponent<TG_ChatLogManager>();
        chatLog.chatLogButton = Button(ui, "ChatLogButton", "Log");
        chatLog.chatLogUI = Ui("ChatLogUI", chatLog.transform, typeof(TG_ChatLogUI)).GetComponent<TG_ChatLogUI>();
        chatLog.chatLogUI.chatLogUIPanel = Ui("ChatLogPanel", chatLog.chatLogUI.transform);
        chatLog.chatLogUI.backChatLogButton = Button(chatLog.chatLogUI.chatLogUIPanel.transform, "ChatLogBack", "", "generalUI/back");
        ChatLogList(chatLog);
        return chatLog;
    }

    /// <summary>The chat log's list: a line each, with the speaker's name, the text in its balloon and the speaker's icon.</summary>
    static void ChatLogList(TG_ChatLogManager chatLog)
    {
        var list = Ui("ChatLogList", chatLog.chatLogUI.chatLogUIPanel.transform, typeof(ChatLogListAdapter)).GetComponent<ChatLogListAdapter>();
        Set(chatLog, "_chatLogListAdapter", list);
        Set(list, "_Params", new BaseParamsWithPrefab
        {
            Content = (RectTransform)list.transform,
            ItemPrefab = Engine.Prefab(() =>
            {
                var line = Ui("ChatLogLine", null, typeof(TG_ChatLogContentBarUI)).GetComponent<TG_ChatLogContentBarUI>();
                line.characterNameText = Label(line.transform, "CharacterName", "");
                line.dialogueText = Ui("DialogueText", line.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
                Ui("CharacterImage", line.transform, typeof(Image));
                return (RectTransform)line.transform;
            }),
        });
    }

    /// <summary>The newspaper of the day: a layout the day's news is written into, with the buttons that start the day.</summary>
    static TG_NewspaperManager Newspaper(Transform ui)
    {
        var newspaper = Ui("Newspaper", ui, typeof(TG_NewspaperManager)).GetComponent<TG_NewspaperManager>();
        newspaper.activeNewspaperDisplay = true;
        newspaper.newspaperParent = newspaper.transform;
        var layout = Ui("NewspaperLayout", newspaper.transform, typeof(TG_NewspaperContent)).GetComponent<TG_NewspaperContent>();
        layout.mainHeadline = Ui("Headline", layout.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
        layout.newspaperButton = Button(layout.transform, "StartDayButton", "", "generalUI/startDay");
        layout.newspaperButton2 = Button(layout.transform, "NewspaperButton", null);
        newspaper.newspaperTemplates.Add(layout);
        return newspaper;
    }

    /// <summary>The pause menu: resume, save, load, options and quit; the options rows; the button that pauses.</summary>
    static TG_OptionsUIManager PauseMenu(Transform pause)
    {
        var options = Ui("PauseMenu", pause, typeof(TG_OptionsUIManager)).GetComponent<TG_OptionsUIManager>();
        options.pauseGameButton = Button(pause, "PauseButton", "||");
        // the full build's pause panel, and the demo's without save and load
        options.inGamePausePanelNormal = PausePanel(options, "PausePanel", true, "QuitButton", "generalUI/quit");
        options.inGamePausePanelExpo = options.inGamePausePanelDemo = PausePanel(options, "DemoPausePanel", false, "QuitButton", "generalUI/quit");
        OptionsRows(options, true);
        return options;
    }

    /// <summary>A pause panel, hidden until paused: resume, save and load when given, options and quit, listed in that order for the gamepad's cursor.</summary>
    static TG_InGamePausePanel PausePanel(TG_OptionsUIManager options, string name, bool save, string quit, string quitTerm)
    {
        var panel = Ui(name, options.transform, typeof(TG_InGamePausePanel)).GetComponent<TG_InGamePausePanel>();
        // the buttons stand in their own panel, which the options hide while the canvas panel stays
        panel.gamePausedPanel = Ui("PauseButtons", panel.transform);
        panel.buttonList = new List<TG_OptionButtonContent>();
        Button Listed(string button, string term)
        {
            var listed = Button(panel.gamePausedPanel.transform, button, "", term);
            var content = listed.gameObject.AddComponent<TG_OptionButtonContent>();
            content.buttonComponent = listed;
            foreach (var slot in new[] { "plusButton", "minusButton", "sliderValue" }) Empty(content, slot);
            panel.buttonList.Add(content);
            return listed;
        }
        panel.resumeGameButton = Listed("ResumeButton", "generalUI/resume");
        if (save)
        {
            panel.saveGameButton = Listed("SaveButton", "generalUI/save");
            panel.loadGameButton = Listed("LoadButton", "generalUI/load");
        }
        else
        {
            Empty(panel, "saveGameButton");
            Empty(panel, "loadGameButton");
        }
        panel.optionsMenuButton = Listed("OptionsButton", "generalUI/options");
        panel.quitGameButton = Listed(quit, quitTerm);
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>The options rows the code drives in game: the volumes, and in a day text speed, auto dialogue and skip text, whose changes need
    /// the day's dialogue (language and screen only from the main menu); then back.</summary>
    static void OptionsRows(TG_OptionsUIManager options, bool day)
    {
        var rows = Ui("OptionsPanel", options.transform);
        options.optionsCanvasPanel = rows;
        options.optionButtonPanel = rows.AddComponent<TG_OptionsButtonPanel>();
        options.optionButtonPanel.buttonList = new List<TG_OptionButtonContent>();
        TG_OptionButtonContent Row(string name, string term, bool slider = false)
        {
            var row = Button(rows.transform, name, "", term).gameObject.AddComponent<TG_OptionButtonContent>();
            row.buttonComponent = row.GetComponent<Button>();
            row.minusButton = Button(row.transform, name + "Minus", "<");
            row.sliderValue = Ui(name + "Slider", row.transform, typeof(Slider)).GetComponent<Slider>();
            row.sliderValue.gameObject.SetActive(slider);
            if (!slider) row.textValue = Label(row.transform, name + "Value", "", "");
            row.plusButton = Button(row.transform, name + "Plus", ">");
            options.optionButtonPanel.buttonList.Add(row);
            return row;
        }
        options.bgmContent = Row("Music", "generalUI/musicVolume", true);
        options.sfxContent = Row("Sound", "generalUI/soundVolume", true);
        options.ambienceContent = Row("Ambience", "generalUI/ambienceVolume", true);
        if (day)
        {
            options.textSpeedContent = Row("TextSpeed", "generalUI/textSpeed");
            options.autoDialogueContent = Row("AutoDialogue", "generalUI/autoDialogue");
            options.skipTextDialogueContent = Row("SkipText", "generalUI/skipText");
            options.dialogueSpeedList = new List<DialogueSpeed> { DialogueSpeed.SLOW, DialogueSpeed.DEFAULT, DialogueSpeed.FAST };
        }
        else foreach (var field in new[] { "textSpeedContent", "autoDialogueContent", "skipTextDialogueContent" }) Empty(options, field);
        foreach (var field in new[] { "languageContent", "fullScreenContent", "resolutionContent" }) Empty(options, field);
        options.closeOptionsMenuButton = Button(rows.transform, "OptionsBack", "", "generalUI/back");
        rows.SetActive(false);
    }
}
