/*
 * Saves and restores the in-game quick save of a Fungus-driven story chapter, and starts each
 * day's flowchart. SaveGameState gathers the running flowchart, block and command index plus
 * camera, music, weather, inventory, chat log and on-screen characters into a TG_SaveStateData,
 * stores it in the chapter profile and persists the profile. GameStart runs the scene start and,
 * from TG_Static flags, begins the current day, resumes the quick save through WaitThenLoad, or
 * plays the after-credits flowchart. Fields such as runningFlowchart, runningBlockName and
 * runningCommandIdx are shared between saving, loading and the day-start helpers, so each path
 * updates them before the next one reads them.
 */
using System.Collections;
using System.Collections.Generic;
using Fungus;
using UnityEngine;
using UnityEngine.EventSystems;



public class TG_SaveLoadInGameManager : MonoBehaviour
{
    /// <summary>
    /// Captures the preview image stored with each save; when it is unassigned the preview is given
    /// null.
    /// </summary>
    [SerializeField] ScreenshotHandler _screenshotHandler;
    
    /// <summary>
    /// Pool searched by GameObject name and by localization id; order matters because a failed
    /// lookup can fall back to the last entry.
    /// </summary>
    public List<Flowchart> flowcharts;
    public Flowchart endDayFlowchart;
    public Flowchart afterCreditsFlowchart;
    

    [Header("Save Load Attributes")]

    public Flowchart runningFlowchart;
    /// <summary>
    /// Block whose position is saved; AutoSaveGame sets it directly, while manual saves take it
    /// from whichever flowchart is executing.
    /// </summary>
    public Block runningBlock;
    /// <summary>
    /// Index of the command to resume at when the save is loaded; ExecuteBlock restarts the block
    /// from this command.
    /// </summary>
    public int runningCommandIdx;
    /// <summary>
    /// Key into TG_Static.allMusicSongDataListFull for the track to restore; the value "ResetMusic"
    /// is handled on load as a reset of the music player.
    /// </summary>
    public string playingBgmKey;
    public bool isLoopingBgm;
    /// <summary>
    /// Written into the save to decide whether loading returns to brewing or to dialogue; flowchart
    /// lookups reset it to false.
    /// </summary>
    public bool isBrewingDrink;
    public List<Block> executingBlocks;
    [SerializeField]
    public TG_SaveStateData saveStateData = new TG_SaveStateData();
    /// <summary>
    /// Rebuilt by SetOnScreenCharacterSpine on each save and stored in the save by reference.
    /// </summary>
    public List<TG_CharacterSaveData> characterDataList = new List<TG_CharacterSaveData>();


    public GameObject startMenu;

    /// <summary>
    /// Localization id of runningFlowchart, the key the save uses to find the flowchart again on
    /// load.
    /// </summary>
    public string runningFlowchartLocID;
    public string runningBlockName;
    


    Coroutine loadDataCoroutine;
    /// <summary>
    /// Stopped by NextDay when set.
    /// </summary>
    Coroutine newDayCoroutine;
    
    string _currentContentKey;
    TG_ProfileData _profileData;
    TG_SpecificChapterProfileData _specificChapterProfileData;

    public CharacterSpine baristaData;

    /// <summary>
    /// Caches the content key the first time it is non-blank; later changes to
    /// TG_Static.currentContentData are not picked up while this component lives.
    /// </summary>
    private string GetCurrentContentKey()
    {
        if (string.IsNullOrWhiteSpace(_currentContentKey))
        {
            _currentContentKey = TG_Static.currentContentData.key;
        }
        
        return _currentContentKey;
    }

    private TG_ProfileData GetProfileData()
    {
        if (_profileData == null)
        {
            _profileData = TG_Static.profileData;
        }

        return _profileData;
    }

    /// <summary>
    /// Caches the chapter data for the current content key. A null result, from a missing profile
    /// or chapter, is not cached, so the lookup is retried on the next call.
    /// </summary>
    private TG_SpecificChapterProfileData GetSpesificChapterProfileData()
    {
        if (_specificChapterProfileData == null)
        {
            string currentContentKey = GetCurrentContentKey();
            _specificChapterProfileData = GetProfileData()?.GetSpecificChapterData(currentContentKey);
        }

        return _specificChapterProfileData;
    }

    const string MENU_BLOCK = "Chapter";
    const string DEFAULT_BARISTA_NAME = "Barista";
    const string INTRO_BLOCK = "Intro";
    const string NEWSPAPER_BLOCK = "Newspaper";
    const string AFTERCREDITS_BLOCK = "AfterCredits";
    
    /// <summary>
    /// Scans flowcharts for a matching GameObject name. When nothing matches it returns the last
    /// flowchart in the list by default, or null when returnLastItemWhenNotFound is false; with a
    /// list [A, B, C] and the name "X" it returns C. An empty list gives null either way. Each call
    /// also sets isBrewingDrink to false.
    /// </summary>
    public Flowchart GetFlowchartFromGameObjectName(string name, bool returnLastItemWhenNotFound = true)
    {
        isBrewingDrink = false;
        Flowchart flowchartCandidate = null;
        foreach (var flowchart in flowcharts)
        {
            flowchartCandidate = flowchart;
            if (flowchart.GetName() == name)
                return flowchart;
        }

        if (!returnLastItemWhenNotFound)
        {
            return null;
        }

        return flowchartCandidate;
    }

    /// <summary>
    /// Same search keyed by LocalizationId, the id saves store; it also resets isBrewingDrink and
    /// falls back to the last flowchart unless told not to.
    /// </summary>
    public Flowchart GetFlowchartFromFlowchartLocalizationId(string name, bool returnLastItemWhenNotFound = true)
    {
        isBrewingDrink = false;
        Flowchart flowchartCandidate = null;
        foreach (var flowchart in flowcharts)
        {
            flowchartCandidate = flowchart;
            if (flowchart.LocalizationId == name)
                return flowchart;
        }

        if (!returnLastItemWhenNotFound)
        {
            return null;
        }

        return flowchartCandidate;
    }
    
    /// <summary>
    /// Builds a fresh TG_SaveStateData and writes it only when
    /// TG_SaveLoadManager.ValidateQuickSaveData does not return NULL; the chapter profile then gets
    /// the save and the inventory, and the whole profile is persisted. With autosave true the block
    /// and command index set by AutoSaveGame are kept; otherwise they are read from the block
    /// currently executing. Nothing happens when runningFlowchart is unset.
    /// </summary>
    public void SaveGameState(bool autosave = false)
    {
        // Shared tail of both save paths: fills in block and command, validates and persists.
        void SaveFlowchart(TG_SpecificChapterProfileData chapterProfileData, string currentContentKey, TG_SaveStateData tempData, List<TG_InventorySaveData> inventorySaveDatas)
        { 
            // Keeps a block that is already set; otherwise takes the first executing block of
            // runningFlowchart, or null when none runs, which ends the save without writing
            // anything.
            runningBlock = runningBlock ? 
                runningBlock : 
                (runningFlowchart.HasExecutingBlocks() ? runningFlowchart.GetExecutingBlocks()[0] : null);
            
            if (!runningBlock)
                return;
            
            runningBlockName = runningBlock.BlockName;
            // A manual save needs a command in progress to know where to resume; without one the
            // save is dropped. An autosave keeps the index AutoSaveGame already set.
            if (!autosave)
            {
                if (runningBlock.ActiveCommand == null)
                    return;
                runningCommandIdx = runningBlock.ActiveCommand.CommandIndex;
            }

            tempData.RunningCommandIdx = runningCommandIdx;
            tempData.RunningBlockName = runningBlockName;
            tempData.CharaPhone = TG_Static.smartPhoneReactionData;

            // Only a result other than NULL is written, so a rejected save leaves the previous
            // quick save in the profile.
            QuickSaveDataStatus statusSaveData = TG_SaveLoadManager.ValidateQuickSaveData(tempData);
            if (statusSaveData != QuickSaveDataStatus.NULL)
            {
                chapterProfileData.QuickSaveData = tempData;
                chapterProfileData.SetInventoryItemStack(inventorySaveDatas);
                TG_Static.profileData.SetSpecificChapterData(currentContentKey, chapterProfileData);
                TG_SaveLoadManager.SaveProfileData();
            }
        }

        if (runningFlowchart)
        {
            var gameManager = TG_GenericSingelton<TG_GameManager>.Instance;
            var currentContentKey = GetCurrentContentKey();
            var chapterProfileData = GetSpesificChapterProfileData();
            
            // Set on the chapter data object before validation, whether or not the save ends up
            // written.
            chapterProfileData.ShowContinue = true;

            
            
            TG_SaveStateData tempData = new TG_SaveStateData();
            runningFlowchartLocID = runningFlowchart.LocalizationId;
            tempData.RunningFlowchartLocID = runningFlowchartLocID;
            // Screenshot at the full current screen resolution; a missing handler passes null as
            // the preview.
            tempData.SetPreviewSaveStateSprite(_screenshotHandler?.TakeScreenshotAndReturnBytes(Screen.width, Screen.height));
            tempData.AffectionCalculationBoundKey = gameManager.dialogueManager.affectionCalculationBoundKey;
            tempData.TrashCount = gameManager.drinkManager.trashCounter;
            tempData.SaveTime = TG_Static.ConvertDateTimeToString(TG_Static.CurrentDateTime());
            tempData.StoriesKeyList = gameManager.smartPhoneManager.socialMediaScreenPanel.GetStoriesSaveDatas();
            // Copied into a new list so entries logged after the save don't change it; the entries
            // themselves are shared.
            tempData.ChatLog = new List<TG_ChatLogManager.ChatLog>(gameManager.chatLogManager.chatLogList);
            tempData.CameraZoomSize = gameManager.cameraManager.cameraZoomSize;
            tempData.CameraPosition = gameManager.cameraManager.cameraVectorPostion;
            tempData.CameraState = gameManager.cameraManager.cameraState;
            
            
            // Rebuilds characterDataList from the characters currently on screen before it is
            // attached to the save.
            SetOnScreenCharacterSpine();
            tempData.CharacterSaveDataList = characterDataList;
            tempData.PlayingBgmKey = playingBgmKey;
            tempData.LoopingBgm = isLoopingBgm;
            tempData.CurrentDay = TG_Static.CurrentDay.ingameDayKey;
            
            tempData.IsBrewingDrink = isBrewingDrink;
            tempData.SetWeatherData(gameManager.rainParticleManager.GetWeatherData());
            tempData.SetBackgroundItemData(gameManager.backgroundAnimationManager.GetBGitemsTransforme());
            
            // The recorded state picks the mode WaitThenLoad restores; brewing also keeps the zoom
            // that was active before brewing started.
            if (isBrewingDrink)
            {
                tempData.CurrentGameState = TG_GameStateManager.State.BREWING;
                tempData.StartZoomBeforeBrewing = gameManager.cameraManager.startZoomBeforeBrewing;
            }
            else
            {
                tempData.CurrentGameState = TG_GameStateManager.State.IN_DIALOGUE;
            }

            // Null when there is no inventory manager, in which case a null inventory is stored.
            List<TG_InventorySaveData> inventorySaveDatas = TG_GenericSingelton<TG_InventoryManager>.Instance?.GetInventorySaveData();
            tempData.SetInventoryItemStack(inventorySaveDatas);
            
            
            
            // For a manual save the block is taken fresh from the flowchart, replacing whatever
            // runningBlock held; an autosave keeps the block AutoSaveGame passed in.
            if (runningFlowchart.HasExecutingBlocks())
            {
                if (!autosave)
                    runningBlock = runningFlowchart.GetExecutingBlocks()[0];
                SaveFlowchart(chapterProfileData, currentContentKey, tempData, inventorySaveDatas);
            }
            else
            {
                // With no block running on runningFlowchart, a running give-item response
                // flowchart is saved instead, together with what is needed to rebuild the response
                // manager on load.
                var giveItemResponseManager = gameManager.dialogueManager.giveItemResponseManager;
                if (giveItemResponseManager && giveItemResponseManager.isRunning)
                {
                    tempData.IsGiveItemFlowchartRunning = giveItemResponseManager.isRunning;
                    var chatRelationSmartPhone = giveItemResponseManager.currentResponseFlowchart;
                    // Flowcharts are stored here by GameObject name, and WaitThenLoad looks them
                    // up by that name without fallback.
                    tempData.PreviousFlowchartName = giveItemResponseManager.previousFlowchart.GetName();
                    tempData.TargetFlowchartBlockAfterFinishResponse = giveItemResponseManager.targetFlowchartBlockAfterFinishResponse;
                    tempData.TargetCharacterResponseItem = giveItemResponseManager.targetCharacter;
                    tempData.CurrentResponseItemFlowchart = chatRelationSmartPhone.GetName();
                    tempData.LastGiveItemKey = giveItemResponseManager.GetLastGiveItem()?.ItemKey;

                    runningBlock = chatRelationSmartPhone.GetExecutingBlocks()[0];
                    runningBlockName = runningBlock.BlockName;

                    // The autosave resumes after the active command: active command 6 saves 7,
                    // while a manual save stores 6 so that command runs again on load.
                    if (autosave)
                    {
                        runningCommandIdx = runningBlock.ActiveCommand.CommandIndex + 1;
                    }
                    else
                    {
                        runningCommandIdx = runningBlock.ActiveCommand.CommandIndex;
                    }

                    tempData.RunningCommandIdx = runningCommandIdx;
                    tempData.RunningBlockName = runningBlockName;
                    tempData.CharaPhone = TG_Static.smartPhoneReactionData;

                    // Same validate-then-persist step as SaveFlowchart.
                    QuickSaveDataStatus statusSaveData = TG_SaveLoadManager.ValidateQuickSaveData(tempData);
                    if (statusSaveData != QuickSaveDataStatus.NULL)
                    {
                        chapterProfileData.QuickSaveData = tempData;
                        chapterProfileData.SetInventoryItemStack(inventorySaveDatas);
                        TG_Static.profileData.SetSpecificChapterData(currentContentKey, chapterProfileData);
                        TG_SaveLoadManager.SaveProfileData();
                    }
                }
                else
                {
                    // Uses runningBlock as it stands; if it is unset, runningFlowchart has no
                    // executing block to fall back on and nothing is saved.
                    SaveFlowchart(chapterProfileData, currentContentKey, tempData, inventorySaveDatas);
                }
            }
        }
    }

    
    /// <summary>
    /// Autosave hook: records the given flowchart, block and the following command index, then
    /// saves without reading the active command. For commandIndex 4 the save holds 5, so loading
    /// continues at the next command.
    /// </summary>
    public void AutoSaveGame(Flowchart flowchart, Block block, int commandIndex)
    {
        runningFlowchart = flowchart;
        runningBlock = block;
        //+1 since the saved index will be executed again, continue with the next command
        runningCommandIdx = commandIndex + 1;
        SaveGameState(true);
    }

    public void StopAllRunningBlocks()
    {
        runningFlowchart.StopAllBlocks();
    }

    public void StopEndDayFlowchart()
    {
        endDayFlowchart.StopAllBlocks();
    }

    /// <summary>
    /// Coroutine that restores the chapter's quick save. A VALID save rebuilds characters, music,
    /// inventory, stories, camera, weather and the give-item state, then resumes the saved block at
    /// the saved command; JUMP_TO_DAY_START restarts the saved day, and
    /// JUMP_TO_FARTHEST_REACHED_DAY restarts from MaxDayReached - 1. A null save does nothing.
    /// </summary>
    IEnumerator WaitThenLoad(int loadDataIdx)
    {
        var currentContentKey = TG_Static.currentContentData.key;
        var profileDataContent = GetSpesificChapterProfileData();
        
        
        TG_SaveStateData data = profileDataContent.QuickSaveData;
        if (data != null)
        {
            QuickSaveDataStatus statusSaveData = TG_SaveLoadManager.ValidateQuickSaveData(data);
            TG_GameManager gameManager = TG_GenericSingelton<TG_GameManager>.Instance;
            
            if (statusSaveData == QuickSaveDataStatus.VALID)
            {
                // Assigned before DisplayCharactersOnScreen2, which reads saveStateData rather
                // than data.
                saveStateData = data;
                TG_Static.stateData = data;
                // Sets TG_Static.CurrentDay, which the CTTLevelControl call below reads.
                TG_Static.SetScriptableDailyData(data.CurrentDay);
                runningFlowchartLocID = data.RunningFlowchartLocID;
                // Lookup by localization id; if no id matches, the last flowchart in the list is
                // used.
                runningFlowchart = GetFlowchartFromFlowchartLocalizationId(runningFlowchartLocID);
                runningFlowchart.SetStringVariable("barista_name", TG_Static.profileData.ProfileName);
                
                
                runningBlockName = data.RunningBlockName;
                // Block name and index are applied only after the give-item check, which decides
                // which flowchart they belong to.
                runningCommandIdx = data.RunningCommandIdx;
                
                baristaData.NameText = TG_Static.profileData.ProfileName;
                
                gameManager.drinkManager.trashCounter = data.TrashCount;
                // Restored before CTTLevelControl, which is passed this key.
                gameManager.dialogueManager.affectionCalculationBoundKey = data.AffectionCalculationBoundKey;
                
                
                gameManager.chatLogManager.InitScrollWhenLoadGame(data.ChatLog);
                // Characters are placed before any block resumes.
                yield return DisplayCharactersOnScreen2();
                gameManager.newspaperManager.HideAllNewspapers();
                gameManager.optionsUIManager.ResumeGame();
                
                TG_GenericSingelton<TG_ControllerInputManager>.Instance.isLoadingGame = true;
    
                playingBgmKey = data.PlayingBgmKey;
                isLoopingBgm = data.LoopingBgm;
                // A key absent from the table leaves musicSongData null; then only the
                // "ResetMusic" key changes the music, by resetting the player, and other keys
                // leave it as it is.
                TG_Static.allMusicSongDataListFull.TryGetValue(playingBgmKey, out var musicSongData);
                
                if (musicSongData)
                {
                    PlayOnLoadQuickSave(isLoopingBgm, musicSongData.MusicFile);
                }
                else if (playingBgmKey == "ResetMusic")
                {
                    PlayOnLoadQuickSave(isLoopingBgm, null);
                }
                
                // Inventory comes from the quick save itself, without the rule check used when a
                // day starts.
                yield return SetUpInventoryItemCoroutine(data.InventoryItemSaveDatas);
                
                TG_Static.CTTLevelControl(TG_Static.CurrentDay.ingameDayKey, gameManager.dialogueManager.affectionCalculationBoundKey);
                

                yield return SetupStories(data);


                TG_GiveItemResponseManager giveItemResponseManager = gameManager.dialogueManager.giveItemResponseManager;
                // A give-item response running at save time resumes inside its response flowchart;
                // the manager gets back the previous flowchart, target block and character so it
                // can return afterwards.
                if (giveItemResponseManager && data.IsGiveItemFlowchartRunning)
                {
                    // Exact-name lookups, with no fallback to the last flowchart.
                    var currentResponseItemFlowchart = GetFlowchartFromGameObjectName(data.CurrentResponseItemFlowchart, false);
                    giveItemResponseManager.previousFlowchart = GetFlowchartFromGameObjectName(data.PreviousFlowchartName, false);
                    giveItemResponseManager.targetFlowchartBlockAfterFinishResponse = data.TargetFlowchartBlockAfterFinishResponse;
                    giveItemResponseManager.targetCharacter = data.TargetCharacterResponseItem;
                    giveItemResponseManager.isRunning = data.IsGiveItemFlowchartRunning;
                    
                    giveItemResponseManager.currentResponseFlowchart = currentResponseItemFlowchart;
                    giveItemResponseManager.currentResponseFlowchart = currentResponseItemFlowchart;
                    giveItemResponseManager.SetLastGiveItem(data.LastGiveItemKey);
                    currentResponseItemFlowchart.SetStringVariable("barista_name", TG_Static.profileData.ProfileName);

                    
                    // The saved block name is resolved in the response flowchart, and ExecuteBlock
                    // starts it at the saved command index.
                    runningBlock = currentResponseItemFlowchart.FindBlock(runningBlockName);
                    currentResponseItemFlowchart.ExecuteBlock(runningBlock, runningCommandIdx);
                }
                else
                {
                    // Resumes the main flowchart at the saved block and command.
                    runningBlock = runningFlowchart.FindBlock(runningBlockName);
                    runningFlowchart.ExecuteBlock(runningBlock, runningCommandIdx);
                }


                // Clears the current UI selection.
                EventSystem.current.SetSelectedGameObject(null);
                
                // Read after the flowchart lookups above, which reset isBrewingDrink to false.
                isBrewingDrink = data.IsBrewingDrink;
                if (isBrewingDrink)
                {
                    gameManager.cameraManager.startZoomBeforeBrewing = data.StartZoomBeforeBrewing;
                    
                    // A brewing resume plays the trash brew animation, waits 0.3 s of real time,
                    // unaffected by timeScale, then enters brew mode and rechecks the controller
                    // state.
                    yield return TG_GenericSingelton<TG_GameManager>.Instance.drinkManager.DoTrashBrewAnimation(0, null);
                    
                    
                    yield return new WaitForSecondsRealtime(0.3f);
                    gameManager.ChangeGameState(GameState.BREW_MODE);
                    gameManager.optionsUIManager.lastActiveState = TG_GameStateManager.State.BREWING;
                    TG_GenericSingelton<TG_ControllerInputManager>.Instance.CheckPluggedInState();
                }
                else
                {
                    // A dialogue resume puts the camera back at the saved state, position and zoom
                    // before entering dialogue.
                    gameManager.cameraManager.MoveAndZoom(data.CameraState, data.CameraPosition,
                        data.CameraZoomSize, 0, false, false);
                    
                    yield return new WaitForSecondsRealtime(0.3f);
                    gameManager.ChangeGameState(GameState.DIALOGUE_INGAME);
                    gameManager.optionsUIManager.lastActiveState = TG_GameStateManager.State.IN_DIALOGUE;
                }

                // Weather and background items are applied last, after the game state change.
                gameManager.rainParticleManager.ApplyRainData(data.GetWeatherData());
                data.GetAndSettingBackgroundItemData(gameManager.backgroundAnimationManager);
            }
            else if (statusSaveData == QuickSaveDataStatus.JUMP_TO_DAY_START)
            {
                Debug.Log("load game coroutine : jump to day start");
                TG_Static.SetScriptableDailyData(data.CurrentDay);
                gameManager.rainParticleManager.ApplyCurrentRainData();
                // Day restarts reload the profile's inventory with the rule check, then run the
                // day from its start; passing true also updates the max day reached.
                yield return SetUpInventoryItemCoroutine(profileDataContent.InventoryItemSaveDatas, true);
                yield return RunningFlowchartDayFrombeginning(TG_Static.CurrentDay, true);
            }
            else if (statusSaveData == QuickSaveDataStatus.JUMP_TO_FARTHEST_REACHED_DAY)
            {
                Debug.Log("load game coroutine : jump to farthest day reached");
                
                // Passes MaxDayReached - 1; with MaxDayReached 3 the daily data is set from 2.
                TG_Static.SetScriptableDailyData(profileDataContent.MaxDayReached - 1);
                gameManager.rainParticleManager.ApplyCurrentRainData();
                yield return SetUpInventoryItemCoroutine(profileDataContent.InventoryItemSaveDatas, true);
                yield return RunningFlowchartDayFrombeginning(TG_Static.CurrentDay, true);
            }
        }
    }

    /// <summary>
    /// Snapshots each on-screen character spine across all active stages: name id, position name,
    /// animation list, phone, drink, skin and a portrait marker. charaPortraitName is null when
    /// is_hot_normal is true and non-null otherwise; the load side only tests whether it is blank.
    /// </summary>
    void SetOnScreenCharacterSpine()
    {
        // A new list each time, since the previous list was handed to an earlier save by
        // reference.
        characterDataList = new List<TG_CharacterSaveData>();
        
        foreach (var currentStage in Stage.ActiveStages)
        {
            foreach (var characterSpine in currentStage.CharactersSpineOnStage)
            {
                if (characterSpine.SpineState.onScreen)
                {
                    TG_CharacterSaveData newCharacterData = new TG_CharacterSaveData();
                    newCharacterData.charaName = characterSpine.DialogueNameId;
                    newCharacterData.charaPosition = characterSpine.SpineState.position.name;
                    // Animations are copied element by element so the saved list is separate from
                    // the spine's live list.
                    for (int i = 0; i < characterSpine.SpineState.animationList.Count; i++)
                    {
                        newCharacterData.animationList.Add(characterSpine.SpineState.animationList[i]);
                    }

                    var gameObjectCharacter = characterSpine.SpineState.characterSpineGameObject;
                    newCharacterData.showPhone = gameObjectCharacter.showPhone;
                    newCharacterData.showDrink = gameObjectCharacter.showDrink;
                    newCharacterData.skinName = gameObjectCharacter.SkinName;
                    newCharacterData.charaPortraitName = gameObjectCharacter.is_hot_normal ? null : "0";
                    
                    characterDataList.Add(newCharacterData);
                }
            }
        }
    }
    
    /// <summary>
    /// Shows every saved character on each active stage with no fade and with its saved animations,
    /// position, skin, phone and drink. The character named in CharaPhone also gets its last phone
    /// animation back, while the smartphone is locked and given its pending block. The work runs
    /// synchronously, with a single yield at the end.
    /// </summary>
    IEnumerator DisplayCharactersOnScreen2()
    {
        foreach (var currentStage in Stage.ActiveStages)
        {
            for (int characterIndex = 0; characterIndex < saveStateData.CharacterSaveDataList.Count; characterIndex++)
            {
                var dataChar = saveStateData.CharacterSaveDataList[characterIndex];
                    
                var options = new PortraitSpineOptions(true);
                options.animationList = new List<PortraitSpineAnimation>();
                for (int i = 0; i < dataChar.animationList.Count; i++)
                {
                    options.animationList.Add(dataChar.animationList[i]);
                }

                // The position is resolved by name on the current stage.
                options.toPosition = currentStage.GetPosition(dataChar.charaPosition);

                options.characterSpine = CharacterSpine.GetCharacterSpineByName(dataChar.charaName);

                options.display = DisplayType.Show;
                options.useDefaultSettings = false;
                options.fadeDuration = 0;
                options.showDrink = dataChar.showDrink ? TG_CharacterSpineData.ShowItem.Show : TG_CharacterSpineData.ShowItem.Hide;
                options.showPhone = dataChar.showPhone ? TG_CharacterSpineData.ShowItem.Show : TG_CharacterSpineData.ShowItem.Hide;   
                
                options.skinName = dataChar.skinName;
                    
                // The completion callback is empty; the loop doesn't wait for the command to
                // finish.
                currentStage.RunPortraitSpineCommand(options, () => { });
                
                var gameObjectCharacter = options.characterSpine.SpineState.characterSpineGameObject;
                
                // Restores the phone reaction only for the character named in CharaPhone.
                if (dataChar.charaName == saveStateData.CharaPhone?.characterName)
                {
                    gameObjectCharacter.lastActiveAnimation = saveStateData.CharaPhone.lastActiveAnimation;
                    gameObjectCharacter.lastActiveID = saveStateData.CharaPhone.lastActiveID;
                    gameObjectCharacter.loopLastActive = saveStateData.CharaPhone.loopLastActive;

                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.canOpenSmartPhone = false;
                    TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.blockToExecute = saveStateData.CharaPhone.blockName;
                    TG_Static.characterSpineSP = options.characterSpine;
                    gameObjectCharacter.RunLastActiveAnimation();
                }

                // A non-blank marker from SetOnScreenCharacterSpine sets is_hot_normal back to
                // false before the cup is shown.
                if (!string.IsNullOrWhiteSpace(dataChar.charaPortraitName))
                {
                    gameObjectCharacter.is_hot_normal = false;
                }

                gameObjectCharacter.ShowCupIceCpu(gameObjectCharacter.is_hot_normal);
            }
        }

        yield return null;
    }

    void DestroySpineGameObject(GameObject gameObjectCharacter)
    {
        Object.Destroy(gameObjectCharacter);
    }

    /// <summary>
    /// Entry coroutine for the in-game scene. It reads TG_Static.isLoadGame and showEnding, then
    /// sets both to -1 so they act once. With showEnding -1 it chooses by isLoadGame: -1 starts the
    /// current day, int.MaxValue loads the quick save, and any other value updates the max day
    /// reached and starts the current day. Otherwise the after-credits block runs.
    /// </summary>
    public IEnumerator GameStart()
    {
        TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(GameState.LOAD_GAME_STATE);
        var currentDay = TG_Static.CurrentDay;
        var isLoadGame = TG_Static.isLoadGame;
        var ingameDayKey = currentDay.ingameDayKey;
        
        var showEnding = TG_Static.showEnding; 
        TG_Static.isLoadGame = -1;
        TG_Static.showEnding = -1;

        // A blank profile name is replaced with the default player name before it is shown and
        // given to flowcharts.
        if (string.IsNullOrEmpty(GetProfileData().ProfileName))
        {
            TG_Static.profileData.ProfileName = TG_Static.PLAYERDEFAULT_NAME;
        }
            
        
        baristaData.NameText = TG_Static.profileData.ProfileName;
        if (showEnding == -1)
        {
            TG_PlatformManager.currentManager?.UpdateRichPresence();
            
            if (isLoadGame == -1)
            {
                var itemSaveDatas = GetSpesificChapterProfileData().InventoryItemSaveDatas;
                yield return SetUpInventoryItemCoroutine(itemSaveDatas, true);
                // The default true here runs CheckUnlockDayReached inside the day start.
                yield return RunningFlowchartDayFrombeginning(currentDay);
            }
            else if (isLoadGame == int.MaxValue)
            {
                yield return WaitThenLoad(isLoadGame);
            }
            else
            {
                // The max day is updated here, so the day start below is told not to repeat it.
                CheckUnlockDayReached();
                var itemSaveDatas = GetSpesificChapterProfileData().InventoryItemSaveDatas;
                yield return SetUpInventoryItemCoroutine(itemSaveDatas, true);
                yield return RunningFlowchartDayFrombeginning(currentDay, false);
            }
        }
        else
        {
            TG_GenericSingelton<TG_GameManager>.Instance.creditsEndGameManager.Initialize();
            RunningFlowchart(afterCreditsFlowchart, AFTERCREDITS_BLOCK);
            TG_GenericSingelton<TG_CanvasUIManager>.Instance.SetActiveIngameSystemButton(false);
            TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(GameState.DIALOGUE_INGAME);
        }
    }
    
    /// <summary>
    /// Optionally updates the max day reached, then starts the day's flowchart at its Newspaper
    /// block when the day shows a newspaper, or at its first block otherwise; HideNewspaper later
    /// continues at the first block. One frame passes before the state changes to in-game dialogue.
    /// </summary>
    public IEnumerator RunningFlowchartDayFrombeginning(TG_ScriptableDailyData currentDay, bool enableCheckUnlockDayReached = true)
    {
        if (enableCheckUnlockDayReached)
        {
            CheckUnlockDayReached();
        }
        
        TG_Static.CTTLevelControl(currentDay.ingameDayKey, TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager.affectionCalculationBoundKey);
        TG_GenericSingelton<TG_GameManager>.Instance.rainParticleManager.ApplyCurrentRainData();

        if (currentDay.showNewspaper)
        {
            RunningFlowchart(currentDay.flowchartName, NEWSPAPER_BLOCK);
        }
        else
        {
            RunningFlowchart(currentDay.flowchartName, currentDay.firstBlocktName);
        }
        yield return null;
        TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(GameState.DIALOGUE_INGAME);
    }
    
    /// <summary>
    /// Activates the day flowchart and each required flowchart by exact GameObject name; each name
    /// has to exist in flowcharts, since the lookup returns null without a fallback. A null list
    /// activates only the day flowchart.
    /// </summary>
    public void EnableDayFlowcharts(string dayFlowchartName, string[] requiredFlowchartNames)
    {
        GetFlowchartFromGameObjectName(dayFlowchartName, false).gameObject.SetActive(true);
        
        if (requiredFlowchartNames == null)
            return;
        
        foreach (var requiredFlowchart in requiredFlowchartNames)
        {
            GetFlowchartFromGameObjectName(requiredFlowchart, false).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Name lookup without fallback, so an unknown name ends up in the end-of-day flowchart.
    /// </summary>
    public void RunningFlowchart(string flowChartName, string firstBlockName)
    {
        RunningFlowchart(GetFlowchartFromGameObjectName(flowChartName, false), firstBlockName);
    }

    /// <summary>
    /// Makes the flowchart current, passes it the profile name as barista_name and runs the named
    /// block. If that block is missing it runs the first Block component on the flowchart's
    /// GameObject, and if there is none or it can't run, the end-of-day flowchart takes over. A
    /// null flowchart goes straight to the end-of-day flowchart.
    /// </summary>
    public void RunningFlowchart(Flowchart flowChart, string firstBlockName)
    {
        if (flowChart)
        {
            runningFlowchart = flowChart;
            runningFlowchartLocID = runningFlowchart.LocalizationId;
            runningFlowchart.SetStringVariable("barista_name", TG_Static.profileData.ProfileName);
            
            if (!runningFlowchart.ExecuteIfHasBlock(firstBlockName))
            {
                //Try calling TelephoneCall Block
                Block telephoneCallBlock = runningFlowchart.GetComponent<Block>();
                if (telephoneCallBlock)
                {
                    if (!runningFlowchart.ExecuteIfHasBlock(telephoneCallBlock.BlockName))
                    {
                        RunEndFlowchart();
                    }
                }
                else
                {
                    RunEndFlowchart();
                }
            }
        }
        else
        {
            RunEndFlowchart();
        }
    }

    /// <summary>
    /// Switches runningFlowchart to endDayFlowchart and runs the first Block component on its
    /// GameObject, which has to exist.
    /// </summary>
    void RunEndFlowchart()
    {
        runningFlowchart = endDayFlowchart;
        runningFlowchartLocID = runningFlowchart.LocalizationId;
        Block telephoneCallBlock = runningFlowchart.GetComponent<Block>();
        runningFlowchart.ExecuteIfHasBlock(telephoneCallBlock.BlockName);
    }

    public void StaticDataInit()
    {
        TG_Static.SaveDataInit();
    }

    /// <summary>
    /// Stops the current flowchart and any pending new-day coroutine, advances TG_Static to the
    /// next day's data and changes to the daily cutscene scene.
    /// </summary>
    public void NextDay()
    {
        runningFlowchart.StopAllBlocks();
        if (newDayCoroutine != null)
        {
            StopCoroutine(newDayCoroutine);
        }
        
        TG_Static.SetScriptableDailyData(TG_Static.CurrentDay.nextDay);
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(
            TG_Static.SCENE_DAILYCUTSCENE_SCENE
            , true
            , true
            , true
            , true
            , 2.4f
            , 4.8f
            , 3f
            );
    }

    /// <summary>
    /// Same scene change as NextDay, without stopping blocks or advancing the day.
    /// </summary>
    public void ChangeToCutscene()
    {
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(
            TG_Static.SCENE_DAILYCUTSCENE_SCENE
            , true
            , true
            , true
            , true
            , 2.4f
            , 4.8f
            , 3f
            );
    }

    /// <summary>
    /// Continues the current day after its newspaper by running the day's first block on
    /// runningFlowchart.
    /// </summary>
    public void HideNewspaper()
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.IN_DIALOGUE;
        runningFlowchart.ExecuteBlock(TG_Static.CurrentDay.firstBlocktName);
    }

    /// <summary>
    /// Unlocks the day after the current one and raises the chapter's MaxDayReached to it when it
    /// is higher and not beyond the chapter's last day. With current day 2, MaxDayReached 2 and a
    /// maximum of 5, MaxDayReached becomes 3; on day 5 the new day 6 is above the maximum and
    /// nothing changes. The profile is saved in every case.
    /// </summary>
    private void CheckUnlockDayReached()
    {
        var currentContentKey = TG_Static.currentContentData.key;
        var chapterProfileData = TG_Static.profileData.GetSpecificChapterData(currentContentKey);
        var newDay = TG_Static.CurrentDay.ingameDayKey + 1;
        TG_Static.profileData.UnlockDay(newDay, false);
        
        if (chapterProfileData.MaxDayReached < newDay)
        {
            if (newDay <= TG_Static.GetMaxDay(currentContentKey))
            {
                chapterProfileData.MaxDayReached = newDay;
                TG_Static.profileData.SetSpecificChapterData(currentContentKey, chapterProfileData);
            }
        }
        
        TG_SaveLoadManager.SaveProfileData();
    }

    /// <summary>
    /// Restores background music from a quick save. A null clip marks the music app as in
    /// maintenance and resets the player. Otherwise the clip plays as menu BGM; a looping track
    /// also sets maintenance and stops shuffle, while a non-looping one clears maintenance, selects
    /// the clip's album and resumes shuffle play.
    /// </summary>
    public void PlayOnLoadQuickSave(bool loop, AudioClip clip)
    {
        var maintanenceCtrl = TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.musicScreenPanel as TG_MusicApp;
        
        if (clip == null)
        {
            maintanenceCtrl.SetAppMaintenance(true);
            
            TG_GenericSingelton<TG_GameManager>.Instance.ResetMusicPlayer();
            return;
        }
        
        List<AudioClip> listClip = new List<AudioClip>() { clip };
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayMenuBgm(listClip, 0.3f);
        
        if (loop)
        {
            maintanenceCtrl.SetAppMaintenance(true);
            maintanenceCtrl.UpdateIndexPlayAudioCommand(clip);
            TG_GenericSingelton<TG_GameManager>.Instance.StopShuffledMusicPlayer();
        }
        else
        {
            maintanenceCtrl.SetAppMaintenance(false);
            maintanenceCtrl.UpdateIndexPlayAudioCommand(clip);
            maintanenceCtrl.SettingCurrentPlaySongAlbum();

            TG_GenericSingelton<TG_GameManager>.Instance.PlayShuffledMusicPlayer(-1f);
        }
    }
    
    /// <summary>
    /// When there is no inventory manager this yields null, so the caller waits one frame and
    /// continues.
    /// </summary>
    IEnumerator SetUpInventoryItemCoroutine(List<TG_InventorySaveData> itemSaveDatas, bool checkRule = false)
    {
        yield return TG_GenericSingelton<TG_InventoryManager>.Instance?.LoadInventory(itemSaveDatas, checkRule);
    }

    /// <summary>
    /// Hands the save's stories to the social media panel, with the smartphone notification refresh
    /// as its callback.
    /// </summary>
    IEnumerator SetupStories(TG_SaveStateData saveStateData)
    {
        var smsManager = TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager;
        
        yield return smsManager.socialMediaScreenPanel.InitLoadGame(saveStateData, smsManager.RefreshSmartPhoneNotification);
    }
}
