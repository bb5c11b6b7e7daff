/*
 * Keeps a scrollable history of spoken dialogue lines and shows it in a panel. New lines come in
 * through AddChatLog, or in bulk through InitScrollWhenLoadGame after a load; each is stored in
 * chatLogList and turned into a list item model for the scroll adapter, with display name, balloon
 * color and story text resolved at insert time. Init must run before the buttons and controller
 * scrolling work, and InitStart before any text lookup, since GetStoryText reads the dictionary it
 * fills. Opening and closing the panel switch the game state through the game manager, and while
 * it is open UpdateDefaultChatLog turns held up/down input into scroll deltas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Febucci.UI;
using Fungus;
using Spine;
using Sirenix.OdinInspector;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using _TorroVia.CoffeeTalk2.ChatLog;
using Color = UnityEngine.Color;

public class TG_ChatLogManager : MonoBehaviour {
    #region VARIABLES
    /// <summary>
    /// One recorded line: the localization key of its text, the speaker's name, key and name color,
    /// and which text variation was shown; it is serializable so a list of them can be stored and
    /// handed back to InitScrollWhenLoadGame.
    /// </summary>
    [Serializable]
    public class ChatLog
    {
            
        public string stringId;
        public string characterName;
        public string characterKey;
        public Color nameColor;
        public int variationIdx;
    
        /// <summary>
        /// Only runs when the garbage collector finalizes the entry; it just clears the string
        /// references.
        /// </summary>
        ~ChatLog()
        {
            stringId = null;
            characterName = null;
            characterKey = null;
        }
    
        /// <summary>
        /// Overwrites every field; idx defaults to 0, the first variation.
        /// </summary>
        public void Set(string stringId, string charactername, Color nameColor, string characterkey, int idx = 0)
        {
            this.stringId = stringId;
            this.characterName = charactername;
            this.nameColor = nameColor;
            this.characterKey = characterkey;
            this.variationIdx = idx;
        }
    }
    [HideInInspector]
    public List<ChatLog> chatLogList = new List<ChatLog>();
    [SerializeField] Color baristaChatColor = new Color(1, 0.9f, 0, 1);
    [SerializeField] Color anotherChatColor = new Color(1, 1, 1, 1);
    /// <summary>
    /// Maps stringId to localizable objects; it stays empty until InitStart fills it, so
    /// GetStoryText returns "" for every entry before then.
    /// </summary>
    private Dictionary<string, ILocalizable> storyTextLocDic = new Dictionary<string, ILocalizable>();
    public TG_GameStateManager.State lastActiveState;
    private char[] sparator = new char[] {'.'};
    public TG_ChatLogUI chatLogUI;
    public UnityEngine.UI.Button chatLogButton;
    /// <summary>
    /// Index of the newest entry, scrolled to on open; -1 means the log is empty. It also scales
    /// the controller scroll speed.
    /// </summary>
    private int lastIndexChat;
    /// <summary>
    /// Seconds up or down must be held before scrolling switches to the faster rate.
    /// </summary>
    private float default_change_mode_time = 1f; //second
    /// <summary>
    /// Only these bold/italic tags, plus any tag containing "color", survive StripTagsCharArray.
    /// </summary>
    private readonly List<string> htmlTagSupportList = new List<string>() { "<b>", "</b>", "<i>", "</i>" };
    private readonly string colorTag = "color";
    public GameObject chatLogUIContentPrefab;
    private bool initialize = false;

    [UnityEngine.SerializeField]
    private ChatLogListAdapter _chatLogListAdapter;
    #endregion

    #region INITIALIZE  
    public void Init()
    {
        this.lastIndexChat = -1;
        this.chatLogUI.backChatLogButton.onClick.AddListener(this.CloseChatLog);
        this.chatLogButton.onClick.AddListener(this.StartOpenChatLog);
        this.controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
    }

    public void InitStart()
    {
        storyTextLocDic = TG_GenericSingelton<TG_GameManager>.Instance.inGameLocalizationManager.localization.GetLocalizeableObjects();
        chatLogUI.chatLogUIPanel.SetActive(false);
    }

    public void InitScrollWhenLoadGame(List<ChatLog> chatlog)
    {
        // Copies the given list so later additions do not change the caller's list.
        this.chatLogList = new List<ChatLog>(chatlog);

        // Each entry is added together with its predecessor so SameAsPrevious can be computed; the
        // first has none. Items are appended to whatever the adapter already holds.
        for(int chatLogId = 0; chatLogId < this.chatLogList.Count; chatLogId++)
        {
            if(chatLogId == 0)
            {
                AddChatLogScrollViewData(this.chatLogList[chatLogId], null);
            }
            else
            {
                AddChatLogScrollViewData(this.chatLogList[chatLogId], this.chatLogList[chatLogId - 1] );
            }
        }
    }

    #endregion
    public void StartOpenChatLog()
    {
        // Does nothing while in-game buttons are locked or a tween is running.
        if(TG_GenericSingelton<TG_CanvasUIManager>.Instance.ingameButtonInteractable == false 
            || TG_GenericSingelton<TG_CanvasUIManager>.Instance.ingameSystemButtonInteractable == false  
            || TG_GenericSingelton<TG_GameStateManager>.Instance.currentState  == TG_GameStateManager.State.TWEENING)
            return;
        TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(GameState.OPEN_CHAT_LOG);

        int chatLengthIndex = chatLogList.Count;
        this.chatLogUI.chatLogUIPanel.SetActive(true);

        // scroll to the index
        _chatLogListAdapter.FixSizeOnOpen();

        // Syncs to the last entry, e.g. 5 entries give 4; an empty list gives -1, so ScrollTo is
        // skipped.
        if(this.lastIndexChat != chatLengthIndex - 1)
        {
            this.lastIndexChat = chatLengthIndex - 1;
        }

        if(this.lastIndexChat >= 0)
        {
            _chatLogListAdapter.ScrollTo(this.lastIndexChat, 0, 0);
        }
    }
    private void OnDestroy() 
    {
        chatLogList = null;
    }

    TG_ControllerInputManager controllerInputManager;

	float counterHolding = 0f;
    /// <summary>
    /// Called per frame while the log is open. For the first second of a hold the step is
    /// value*deltaTime/(lastIndexChat*0.05), then /(lastIndexChat*0.01), five times larger; e.g.
    /// lastIndexChat 20, value 1, deltaTime 0.016 gives 0.016, then 0.08, before ScrollChatLog
    /// multiplies by 1000. Always returns true.
    /// </summary>
    public bool UpdateDefaultChatLog(float elapsedTime)
	{
		if(this.controllerInputManager.playerActions.Up.IsPressed)
		{
			if(counterHolding >= default_change_mode_time)
			{
				ScrollChatLog(this.controllerInputManager.playerActions.Up.Value   * Time.deltaTime / (lastIndexChat * 0.01f));
			}
			else
			{
				counterHolding += Time.deltaTime;
				ScrollChatLog(this.controllerInputManager.playerActions.Up.Value   * Time.deltaTime / (lastIndexChat * 0.05f));
			}
		}
		else if(this.controllerInputManager.playerActions.Down.IsPressed)
		{
			if(counterHolding >= default_change_mode_time)
			{
				// Down is negated so it scrolls the opposite way to Up.
				ScrollChatLog(-this.controllerInputManager.playerActions.Down.Value   * Time.deltaTime / (lastIndexChat * 0.01f));
			}
			else
			{
				counterHolding += Time.deltaTime;
                ScrollChatLog(-this.controllerInputManager.playerActions.Down.Value  * Time.deltaTime / (lastIndexChat * 0.05f));
			}
			
		}
		else
		{
			// Releasing both directions resets the hold, so the next press starts at the slow rate
			// again.
			if(counterHolding != 0)
            {
				counterHolding = 0;
            }

		}
        
        return true;
    }

    public void ScrollChatLog(float value)
    {
        // Scales the small per-frame step by 1000 before passing it to the adapter.
        _chatLogListAdapter.ScrollByAbstractDelta(value * 1000);
    }

    /// <summary>
    /// Leaves lastIndexChat as is; StartOpenChatLog resyncs it on the next open.
    /// </summary>
    public void CloseChatLog()
    {
        TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(GameState.CLOSE_CHAT_LOG);
        chatLogUI.chatLogUIPanel.SetActive(false);
    }

    public string GetStoryText(ChatLog chatLog)
    {
        ILocalizable storyLocalize = null;
        // An unknown stringId leaves storyLocalize null and the method returns "".
        storyTextLocDic.TryGetValue(chatLog.stringId, out storyLocalize);

        string storyText = "";

        if(storyLocalize != null)
        {
            // Order matters: flowchart variables are substituted first, then the recorded
            // variation is picked, then brace tags are filtered.
            storyText = TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager.runningFlowchart.SubstituteVariables((storyLocalize as Say)._StoryText);
            storyText = CustomTextVariationHandler.GetFixedTextVariation(storyText, chatLog.variationIdx);
            storyText = StripTagsCharArray(storyText);
        }
        
        return storyText;
    }

    public TG_CharacterNameLocalizationData GetCharacterNameLocalization(string characterKey)
    {
        TG_CharacterNameLocalizationData data;
        // Returns null when the key is missing; callers then fall back to the logged name or
        // "????".
        TG_Static.characterNameLocaliztionDictionary.TryGetValue(characterKey, out data);
        
        return data;
    }

    /// <summary>
    /// If the newest entry has the same stringId as the incoming one, it is replaced in both the
    /// list and the adapter instead of duplicated. Example: [A, B] plus B' with B's stringId
    /// becomes [A, B'], with A as B''s predecessor.
    /// </summary>
    public void AddChatLog(ChatLog chatLog, TG_ScriptableCharacterData scriptableCharacterData)
    {
        ChatLog depnedingChatLog = null;
        int chatLogLength = this.chatLogList.Count;
        int chatLogLastIdx = chatLogLength - 1;

        if(chatLogLength > 0)
        {
            depnedingChatLog = this.chatLogList[chatLogLastIdx];
        }

        if(depnedingChatLog != null)
        {
            if(depnedingChatLog.stringId != chatLog.stringId)
            {
                this.chatLogList.Add(chatLog);
                AddChatLogScrollViewData(chatLog, depnedingChatLog, scriptableCharacterData);
            }
            else
            {
                this.chatLogList.RemoveAt(chatLogLength - 1);
                _chatLogListAdapter.Data.RemoveOneFromEnd(false);

                this.chatLogList.Add(chatLog);
                // chatLogLength is the count before removal, so index length-2 is the entry before
                // the replaced one; with only one entry there is no predecessor.
                AddChatLogScrollViewData(chatLog, chatLogLength > 1 ? this.chatLogList[chatLogLength - 2] : null, scriptableCharacterData);
            }
        }
        else
        {
            this.chatLogList.Add(chatLog);
            AddChatLogScrollViewData(chatLog, depnedingChatLog, scriptableCharacterData);
        }
    }

    private void AddChatLogScrollViewData(ChatLog chatLog, ChatLog previousChatLog)
    {
        // Used on the load path, where no character data is passed, so it is looked up by
        // lowercased key.
        AddChatLogScrollViewData(chatLog, previousChatLog, TG_Static.GetCharacterDataScriptableObject(chatLog.characterKey.ToLower()));
    }

    /// <summary>
    /// Chooses the display name and balloon color from unlock and introduction state, then appends
    /// one item model to the adapter.
    /// </summary>
    private void AddChatLogScrollViewData(ChatLog chatLog, ChatLog previousChatLog, TG_ScriptableCharacterData scriptableCharacterData)
    {
        // check if the character is in the profileData
        int characterDataIdx = TG_Static.CheckContainsUnlockedCharacterDataIdx(chatLog.characterKey.ToLower());
        // All lookups use the lowercased key; SameAsPrevious below compares the stored keys
        // exactly.
        TG_CharacterNameLocalizationData nameLocalizationData = GetCharacterNameLocalization(chatLog.characterKey.ToLower());
        string characterName = "";
        Color characterChatBalloonColor;
        bool characterIsBarista = false;

        // if not in profileData (character avail and data not initialize)
        // meaning isn't a barista and not encountered on the store
        if(characterDataIdx < 0)
        {
            // check if the character is player (barista)
            if(TG_Static.profileData.ProfileName == chatLog.characterName)
            {
                characterName = chatLog.characterName;
                characterIsBarista = true;
                characterChatBalloonColor = baristaChatColor;
            }
            else
            {
                // set localized characterName
                if(nameLocalizationData != null)
                {
                    characterName = nameLocalizationData.unknownName;
                }
                else
                {
                    characterName = chatLog.characterName;
                }

                characterIsBarista = false;
                characterChatBalloonColor = anotherChatColor;
            }
        }
        else
        {
            // get character profile
            TG_CharacterUnlockedData characterData = TG_Static.profileData.UnlockedCharacterDataList[characterDataIdx];
            characterIsBarista = false;
            characterChatBalloonColor = anotherChatColor;

            // if character is not defined
            if(characterData == null)
            {
                characterName = "????";
            }
            // else do something
            else
            {
                // if character has introduced their self
                if(characterData.IntroducedSelf)
                {
                    if(nameLocalizationData != null)
                    {
                        characterName = nameLocalizationData.characterName;
                    }
                    else{
                        characterName = chatLog.characterName;
                    }
                }
                // else show '???'
                else
                {
                    if(nameLocalizationData != null)
                    {
                        characterName = nameLocalizationData.unknownName;
                    }
                    else
                    {
                        characterName = "????";
                    }
                }
            }
        }

        // SameAsPrevious is false for the first entry; CharacterSprite is null when no character
        // data was found.
        ChatLogListItemModel chatLogItemModel = new ChatLogListItemModel 
        { 
            CharacterName = characterName, 
            StoryText = GetStoryText(chatLog), 
            ChatBalloonColor = characterChatBalloonColor,
            CharacterSprite = scriptableCharacterData?.characterSaveIcon,
            IsBarista = characterIsBarista,
            CharacterNameColor = chatLog.nameColor,
            SameAsPrevious = chatLog.characterKey == previousChatLog?.characterKey
        };

        this._chatLogListAdapter.Data.InsertOneAtEnd(chatLogItemModel, true);
    
    }

    /// <summary>
    /// Turns {tag} into &lt;tag&gt;, keeping only supported tags and dropping the rest. Example:
    /// "Hi {b}yo{/b}{w=1}!" gives "Hi &lt;b&gt;yo&lt;/b&gt;!". Text after an unclosed '{' is
    /// dropped.
    /// </summary>
    public string StripTagsCharArray(string source)
    {
        // Output never exceeds the input length, since a kept tag has exactly as many characters
        // as its braced form.
        char[] array = new char[source.Length];
        int arrayIndex = 0;
        bool inside = false;
        string tmpTag = "";

        for (int i = 0; i < source.Length; i++)
        {
            char let = source[i];
            if (let == '{')
            {
                inside = true;
                tmpTag += "<";
                continue;
            }
            if (let == '}')
            {
                inside = false;
                tmpTag += ">";
                
                // check if tag not blank and is supported by html			
                if(!string.IsNullOrEmpty(tmpTag) && CheckHTMLsupport(tmpTag)) {

                    for(int j = 0; j < tmpTag.Length; j++) {
                        array[arrayIndex] = tmpTag[j];
                        arrayIndex++;
                    }
                }
                
                // Cleared whether or not the tag was kept, ready for the next one.
                tmpTag = "";
                continue;
            }
            if (!inside)
            {
                array[arrayIndex] = let;
                arrayIndex++;
            } else {
                tmpTag += let.ToString();
            }
        }
        return new string(array, 0, arrayIndex);
    }

    /// <summary>
    /// Exact match for the four tags, or "color" anywhere in the tag, so "&lt;color=red&gt;" and
    /// "&lt;/color&gt;" both pass.
    /// </summary>
    public bool CheckHTMLsupport(string tag) 
    {
        if(htmlTagSupportList.Contains(tag) || tag.Contains(this.colorTag)) 
        {
            return true;
        }

        return false;
    }
}
