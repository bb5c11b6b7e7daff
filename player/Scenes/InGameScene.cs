using System.Collections.Generic;
using Fungus;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>The café: the game manager with its sub-managers, the day flowcharts, the dialogue, the newspaper, the brewing and the pause menu.</summary>
    static void InGameScene()
    {
        SceneBasics();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));

        var flowcharts = new List<Flowchart>();
        foreach (var name in new[] { "Day1Flowchart", "Day2Flowchart", "DayAfterCreditsFlowchart", "EndDayFlowchart" })
        {
            var go = new GameObject(name);
            go.SetActive(name == "EndDayFlowchart");
            flowcharts.Add(go.AddComponent<Flowchart>());
        }

        var saveLoad = new GameObject("TG_SaveLoadInGameManager").AddComponent<TG_SaveLoadInGameManager>();
        saveLoad.flowcharts = flowcharts;
        saveLoad.afterCreditsFlowchart = flowcharts[2];
        saveLoad.endDayFlowchart = flowcharts[3];

        var drink = Brewing(canvas);
        var dialogue = new GameObject("TG_DialogueManager").AddComponent<TG_DialogueManager>();
        dialogue.drinkManager = drink;

        var game = new GameObject("TG_GameManager").AddComponent<TG_GameManager>();
        game.singeltonDestroyOnLoad = true;
        game.saveLoadInGameManager = saveLoad;
        game.dialogueManager = dialogue;
        game.drinkManager = drink;
        game.blackScreenImage = UiChild<Image>(canvas, "BlackScreen").gameObject;
        game.newspaperManager = new GameObject("TG_NewspaperManager").AddComponent<TG_NewspaperManager>();
        game.rainParticleManager = new GameObject("TG_RainParticleManager").AddComponent<TG_RainParticleManager>();
        game.backgroundAnimationManager = new GameObject("TG_BackgroundAnimationManager").AddComponent<TG_BackgroundAnimationManager>();
        game.optionsUIManager = new GameObject("TG_OptionsUIManager").AddComponent<TG_OptionsUIManager>();
        game.smartPhoneManager = SmartPhone(canvas);
        game.chatLogManager = new GameObject("TG_ChatLogManager").AddComponent<TG_ChatLogManager>();
        game.cameraManager = new GameObject("TG_CameraManager").AddComponent<TG_CameraManager>();
        game.inGameLocalizationManager = new GameObject("TG_InGameLocalizationManager").AddComponent<TG_InGameLocalizationManager>();
        game.latteArtManager = new GameObject("LatteArtManager").AddComponent<LatteArtManager>();
        new GameObject("TG_CanvasUIManager").AddComponent<TG_CanvasUIManager>().singeltonDestroyOnLoad = true;
        new GameObject("TG_InventoryManager").AddComponent<TG_InventoryManager>().singeltonDestroyOnLoad = true;
        new GameObject("TG_LightManager").AddComponent<TG_LightManager>().singeltonDestroyOnLoad = true;
    }

    /// <summary>The brew canvas: an ingredient button each, reset, hot/cold, and the result panel's serve and trash buttons.</summary>
    static TG_DrinkManager Brewing(GameObject canvas)
    {
        var drink = new GameObject("TG_DrinkManager").AddComponent<TG_DrinkManager>();
        var brewCanvas = UiChild<RectTransform>(canvas, "BrewCanvas");
        Set(drink, "canvasBrew", brewCanvas.gameObject);
        Set(drink, "brewCanvas", brewCanvas);
        var ingredients = new List<Button>();
        foreach (var ingredient in new[] { TG_Static.Ingredients.coffee, TG_Static.Ingredients.milk, TG_Static.Ingredients.chocolate })
        {
            var button = UiButton<TG_IngredientButton>(brewCanvas.gameObject, ingredient.ToString());
            button.value = ingredient;
            Set(button, "drinkManager", drink);
            ingredients.Add(button.button);
        }
        Set(drink, "ingredientsButtons", ingredients.ToArray());
        drink.resetBrewingButton = UiButton<TG_Button>(brewCanvas.gameObject, "Reset").button;
        drink.hotcoldButton = UiButton<TG_Button>(brewCanvas.gameObject, "HotCold");

        var result = UiChild<TG_BrewResultPanelUI>(brewCanvas.gameObject, "BrewResult");
        drink.brewResultPanelUI = result;
        Set(result, "normalButtonPanel", new[] { UiChild<RectTransform>(result.gameObject, "Buttons").gameObject });
        Set(result, "reverseButtonPanel", new[] { UiChild<RectTransform>(result.gameObject, "ButtonsReversed").gameObject });
        Set(result, "serveItButton", new[] { UiButton<TG_Button>(result.gameObject, "ServeIt").button });
        Set(result, "trashItButton", new[] { UiButton<TG_TrashItButton>(result.gameObject, "TrashIt") });
        result.latteArtButton = UiButton<TG_Button>(result.gameObject, "LatteArt").button;
        result.giveItemButton = UiButton<TG_Button>(result.gameObject, "GiveItem").button;
        return drink;
    }

    /// <summary>The smartphone with its four apps.</summary>
    static TG_SmartPhoneManager SmartPhone(GameObject canvas)
    {
        var phone = UiChild<TG_SmartPhoneManager>(canvas, "SmartPhone");
        phone.socialMediaScreenPanel = UiChild<TG_SocialMediaNewApp>(phone.gameObject, "SocialMediaApp");
        var friends = UiChild<TG_SocialMediaFriendsListUI>(phone.socialMediaScreenPanel.gameObject, "Friends");
        Set(friends, "friendsListPrefab", Engine.Prefab(() => new GameObject("FriendListItem", typeof(RectTransform), typeof(TG_FriendListPrefabUI))));
        Set(phone.socialMediaScreenPanel, "socialMediaFriendsListUI", friends);
        phone.musicScreenPanel = UiChild<TG_MusicApp>(phone.gameObject, "MusicApp");
        phone.recipesDrinkScreenpanel = UiChild<TG_DrinkRecipesApp>(phone.gameObject, "DrinkRecipesApp");
        phone.newsPaperScreenPanel = UiChild<TG_NewspaperApp>(phone.gameObject, "NewspaperApp");
        Set(phone, "smartPhoneBGPanel", UiChild<Button>(phone.gameObject, "SmartPhoneBG").gameObject);
        // the apps' views lie deeper than the blank slots reach
        Engine.FillSlots(phone.gameObject);
        Engine.FillSlots(phone.gameObject);
        Set(phone.GetComponentInChildren<TG_MusicAppPlaylistUI>(true), "playlistSongPrefab",
            Engine.Prefab(() => new GameObject("PlaylistSong", typeof(RectTransform), typeof(Button), typeof(TG_PlaylistSongUI))));
        foreach (var button in phone.GetComponentsInChildren<Button>(true))
            if (button.image == null) button.image = button.GetComponent<Image>() ?? button.gameObject.AddComponent<Image>();
        return phone;
    }

    /// <summary>A UI button with the game's button component of this type on it.</summary>
    static T UiButton<T>(GameObject parent, string name) where T : TG_Button
    {
        var button = UiChild<Button>(parent, name);
        button.gameObject.AddComponent<Animator>();
        var tg = button.gameObject.AddComponent<T>();
        tg.button = button;
        return tg;
    }
}
