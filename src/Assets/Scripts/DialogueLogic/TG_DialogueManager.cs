using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fungus;
using DG.Tweening;
using System;
using System.Text.RegularExpressions;

public class TG_DialogueManager : MonoBehaviour
{
    private static readonly string SPECIFICORDER = "SpecificOrder";
    private static readonly string CORRECTORDER = "CorrectOrder";
    private static readonly string NOTSOCORRECTORDER = "NotSoCorrectOrder";
    private static readonly string WRONGORDER = "WrongOrder";
    private static readonly string BADORDER = "BadOrder";
    public List<TG_DrinkBranchingRule> _ruleList = new List<TG_DrinkBranchingRule>();
    public List<TG_CustomBranchingRule> _customBranchRuleList = new List<TG_CustomBranchingRule>();
    public Flowchart _targetFlowchart;
    public string _targetBlock;
    public string _targetCharacterBrewKey;
    public string _affectedCharacterKey;
    public int _affectionPts;
    public TG_BrewEventScriptableObject _brewEventScriptableObject;
    public string _brewId;
    public TG_FastFowardButton fastFowardButton;
    public TG_AutoDialogueButton autoDialogueButton;
    public TG_ShowImageUI showImageUI;
    public bool autoDialog = false;
    public bool skipAllText = false;
    public string affectionCalculationBoundKey = "BIGININGDAY";
    public DialogueSpeed dialogueSpeed = DialogueSpeed.DEFAULT;

    [Header("Brewing Manager")]
    public TG_CutInAnimationUI cutInAnimationUI;
    public TG_DrinkManager drinkManager;
    private List<int> actualTierList;
    private List<TG_Static.Ingredients> predefinedDrinkIngredients;
    private List<TG_Static.Ingredients> madeDrinkIngredients;

    public bool _canRepeatTillCorrect = false;

    public void Init()
    {
        affectionCalculationBoundKey = "BIGININGDAY";
        TG_GameManager.Instance.optionsUIManager.AddOnSkipDialogueChange(() => { CheckCanSkipDialogue(); });
    }

    public List<int> GetActualTierList()
    {
        return actualTierList;
    }

    public void SetActualTierList(List<int> list)
    {
        actualTierList = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            actualTierList.Add(list[i]);
        }
    }

    [ContextMenu("Change Writter Speed")]
    public void ChangeTextSpeedWritter()
    {
        SetTextSpeedWritter(writterSpeed);
    }

    public void SetTextSpeedWritter(float speed)
    {
        for (int i = 0; i < sayDialogues.Count; i++) {
            sayDialogues[i].GetComponent<Writer>().SetWritterSpeed(speed);
        }
        for (int i = 0; i < additionalSayDialogues.Count; i++)
        {
            additionalSayDialogues[i].GetComponent<Writer>().SetWritterSpeed(speed);
        }
    }

    public void RequestDrink2(Flowchart targetFlowchart, TG_BrewEventScriptableObject brewEventScriptableObject)
    {
        TG_GameManager.Instance.saveLoadInGameManager.isBrewingDrink = true;
        _targetFlowchart = targetFlowchart;
        _targetCharacterBrewKey = brewEventScriptableObject.TargetCharacterBrew;
        _brewEventScriptableObject = brewEventScriptableObject;
        _brewId = brewEventScriptableObject.Id;

        _ruleList = new List<TG_DrinkBranchingRule>();
        for (int i = 0; i < brewEventScriptableObject.BranchingRules.Count; i++)
        {
            _ruleList.Add(brewEventScriptableObject.BranchingRules[i]);
        }

        string position = Stage.GetActiveStage().GetPositionCharacterByCharacterName(_targetCharacterBrewKey);
        if (position == null)
        {
            position = Stage.GetActiveStage().GetPositionNameFromCharacterName(_targetCharacterBrewKey);
        }
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
        drinkManager.ToggleBrewCanvas(true, false, position);
    }

    public void CustomBranchSetup(Flowchart targetFlowchart, List<TG_CustomBranchingRule> ruleList)
    {
        _targetFlowchart = targetFlowchart;

        _customBranchRuleList = new List<TG_CustomBranchingRule>();
        for (int i = 0; i < ruleList.Count; i++)
        {
            _customBranchRuleList.Add(ruleList[i]);
        }
        CustomBranchCheck();
    }

    public void CheckDrink(List<TG_Static.Ingredients> arrIngredient, bool latteart, bool stencilart, bool is_hot_normal)
    {
        bool ruleFound = false;
        madeDrinkIngredients = new List<TG_Static.Ingredients>(arrIngredient);

        for (int i = 0; i < _ruleList.Count; i++)
        {
            TG_DrinkBranchingRule rule = _ruleList[i];
            if (TG_Static.CheckSpecificRules(rule.rules, madeDrinkIngredients, actualTierList, latteart, stencilart, is_hot_normal, rule.exactSequence, rule.singleIngredientCheck))
            {
                _affectionPts = rule.affectionPoints;
                _targetBlock = rule.targetBlock;
                _affectedCharacterKey = rule.targetCharacter;
                ruleFound = true;
                break;
            }
        }

        if (!ruleFound)
        {
            TG_DrinkBranchingRule rule = _ruleList[_ruleList.Count - 1];
            _affectionPts = rule.affectionPoints;
            _targetBlock = rule.targetBlock;
            _affectedCharacterKey = rule.targetCharacter;
            Debug.LogError("target block not found, using last block from branch rule");
        }

        CheckedCurrentBlockTarget(_targetBlock);
        EndDrinkMix();
    }

    public void CheckedCurrentBlockTarget(string targetBlock)
    {
        Match match = Regex.Match(targetBlock, ".*Order");
        string result = match.Value;
        if (result == SPECIFICORDER || (result == CORRECTORDER))
        {
            TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.SERVE_DRINK, TG_DialogueManager.CORRECTORDER), 1);
        }
        else if (result == WRONGORDER || (result == BADORDER))
        {
            TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.SERVE_DRINK, TG_DialogueManager.WRONGORDER), 1);
        }
        else
        {
            TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.SERVE_DRINK, result), 1);
        }


    }

    public void CustomBranchCheck()
    {
        string chapterKey = TG_Static.currentContentData.key;
        TG_SpecificChapterProfileData spd = TG_Static.profileData.GetSpecificChapterData(chapterKey);

        bool ruleFound = false;
        for (int i = 0; i < _customBranchRuleList.Count; i++)
        {
            bool result = true;

            TG_CustomBranchingRule rule = _customBranchRuleList[i];
            if (rule.gameCompletedRequirement == GameCompletedRule.YES)
            {
                result = spd.GameCleared ? true : false;
            }
            else if (rule.gameCompletedRequirement == GameCompletedRule.NO)
            {
                result = spd.GameCleared ? false : true;
            }
            else
            {
                result = true;
            }

            if (result)
            {
                for (int r = 0; r < rule.rules.Count; r++)
                {
                    TG_CustomBranchingSpecificRule specificRule = rule.rules[r];

                    if (specificRule.rule == TG_Static.BranchRulesets.affection)
                    {
                        string boundKey = string.IsNullOrWhiteSpace(specificRule.specificCharacterAffectionRule.keyBoundAffection) ?
                            affectionCalculationBoundKey : specificRule.specificCharacterAffectionRule.keyBoundAffection;
                        int charAffection = TG_Static.GetCharacterAffection(TG_Static.CurrentDay.ingameDayKey,
                                            specificRule.specificCharacterAffectionRule.characterKey, boundKey);
                        
                        if (charAffection <= -100){
                            result = false;
                            break;
                        }

                        result = TG_Static.CompareValue(charAffection,
                                            specificRule.specificCharacterAffectionRule.affection,
                                            specificRule.specificCharacterAffectionRule.comparator);

                        if (!result)
                            break;

                        continue;
                    }
                    else if (specificRule.rule == TG_Static.BranchRulesets.drink)
                    {
                        TG_BrewSaveData brewData = TG_Static.profileData.GetBrewDataByBrewId(specificRule.brewId);

                        if (brewData != null)
                        {
                            result = TG_Static.CheckSpecificRules(specificRule.specificDrinkRuleList, brewData.Ingredients,
                                                actualTierList, brewData.LatteArtMade, brewData.StencilArtMade, brewData.IsHotNormal,
                                                specificRule.exactSequence, false);

                            if (result)
                                continue;

                            break;
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                    else if (specificRule.rule == TG_Static.BranchRulesets.storyarc)
                    {
                        TG_StoryArcData storyArcData = TG_Static.profileData.GetStoryArcData(specificRule.storyArcRuleList.storyArcData.arcKey);
                        if (storyArcData != null)
                        {
                            if (specificRule.storyArcRuleList.storyArcStatus == storyArcData.EndingStatus)
                            {
                                result = true;
                                continue;
                            }
                            else
                            {
                                result = false;
                                break;
                            }
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                    else if (specificRule.rule == TG_Static.BranchRulesets.unlock_drink)
                    {
                        List<TG_ScriptablePredefinedDrink> unlockDrink = specificRule.unlockDrinkList;
                        for (int j = 0; j < unlockDrink.Count; j++)
                        {
                            result = TG_Static.CheckUnlockDrink(unlockDrink[j].drinkID);
                            if (!result)
                                break;
                        }

                        if (result)
                            continue;

                        break;
                    }
                    else if (specificRule.rule == TG_Static.BranchRulesets.no_rule)
                    {
                        result = true;
                        break;
                    }
                }
            }

            if (result)
            {
                _targetBlock = rule.targetBlock;
                JumpToBlock();
                ruleFound = true;
                break;
            }
        }

        if (!ruleFound)
        {
            _targetBlock = _customBranchRuleList[_customBranchRuleList.Count - 1].targetBlock;
            JumpToBlock();
            Debug.LogError("target block not found, using last block from branch rule");
        }
    }

    public void JumpToBlock()
    {
        Debug.Log("SUCCESS " + _targetBlock);
        _targetFlowchart.StopAllBlocks();
        _targetFlowchart.ExecuteBlock(_targetBlock);
    }

    public void SaveBrewedDrink(List<TG_Static.Ingredients> arrIngredient, bool latteArtMade = false, bool stencilArtMade = false, bool is_hot_normal = true, string drinkName = "")
    {
        TG_BrewSaveData findData = new TG_BrewSaveData();
        findData.BrewID = _brewId;
        findData.Ingredients = new List<TG_Static.Ingredients>();
        findData.LatteArtMade = latteArtMade;
        findData.StencilArtMade = stencilArtMade;
        findData.IsHotNormal = is_hot_normal;

        for (int j = 0; j < arrIngredient.Count; j++)
        {
            findData.Ingredients.Add(arrIngredient[j]);
        }

        if (TG_Static.profileData.BrewData.ContainsKey(findData.BrewID))
        {
            TG_Static.profileData.BrewData[findData.BrewID] = findData;
        }
        else
        {
            TG_Static.profileData.BrewData.Add(_brewId, findData);
        }

        TG_Static.profileData.AddGameStatisticProgress(
            TG_GameStatisticData.ConvertToKey(
                TG_GameStatisticType.SERVE_DRINK, _brewId + " " + drinkName), 1);

        TG_SaveLoadManager.SaveProfileData();
    }

    public void EndDrinkMix()
    {
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
        drinkManager.ToggleBrewCanvas(false, false, "");
    }

    public void ExecuteNextBlock()
    {
        if(madeDrinkIngredients == null)
        {
            return;
        }
        if (_targetBlock != "")
        {
            TG_InventoryItem invitem = drinkManager.brewResultPanelUI.CurrentSelectedInventory?.InventoryItem;
            Debug.Log(invitem);
            giveItemResponseManager.CheckItemResponse(_targetFlowchart, invitem, _targetCharacterBrewKey, _targetBlock, _brewEventScriptableObject);
            _targetBlock = "";

            affectionCalculationBoundKey = _brewId;
            TG_Static.RaiseCharacterAffection(TG_Static.CurrentDay.ingameDayKey, affectionCalculationBoundKey, _affectedCharacterKey, _affectionPts);
        }
    }

    //# DIALOUGE SETUP 

    public List<SayDialog> sayDialogues;
    [SerializeField]
    private List<SayDialog> additionalSayDialogues;
    public string currentDialogueID;
    [SerializeField]
    public Vector2 normalScreenRatio;

    [SerializeField]
    private Color playerActiveDialogueBoxColor;
    [SerializeField]
    private Color playerNonActiveDialogueBoxColor;
    [SerializeField]
    private Color activeDialogueBoxColor;
    [SerializeField]
    private Color nonActiveDialogueBoxColor;

    [SerializeField]
    private float writterSpeed = 60;

    [SerializeField]
    public Vector3 diaalogueSizeNormal = new Vector3(0.0034f,0.0034f,0.0034f);
    [SerializeField]
    public Vector3 dialogSizeZoom = new Vector3(0.003f, 0.003f, 0.003f);


    private const int WARM_IDX = 0;
    private const int COOL_IDX = 1;
    private const int SWEET_IDX = 2;
    private const int BITTER_IDX = 3;

    [SerializeField]
    public TG_GiveItemResponseManager giveItemResponseManager;


    public void SetActiveSayDialogue(SayDialog activeDialogue, bool playerColorBallon = false)
    {
        for (int i = 0; i < sayDialogues.Count; i++)
        {
            Canvas sayDialogCanvas = sayDialogues[i].GetComponent<Canvas>();
            TG_SayDialog whole = sayDialogues[i].GetComponentInParent<TG_SayDialog>();
            if (sayDialogues[i] == activeDialogue)
            {
                if (sayDialogCanvas.renderMode != RenderMode.WorldSpace)
                {
                    whole.panelRectTranform.gameObject.GetComponent<Image>().color = playerColorBallon ? playerActiveDialogueBoxColor : activeDialogueBoxColor;
                    whole.pointerRectTranform.gameObject.GetComponent<Image>().color = playerColorBallon ? playerActiveDialogueBoxColor : activeDialogueBoxColor;
                }
                else
                {
                    whole.panelRectTranform.gameObject.GetComponent<Image>().color = playerColorBallon ? playerActiveDialogueBoxColor : activeDialogueBoxColor;
                    whole.pointerRectTranform.gameObject.GetComponent<Image>().color = playerColorBallon ? playerActiveDialogueBoxColor : activeDialogueBoxColor;

                    sayDialogCanvas.sortingOrder += 1;
                }


            }
            else
            {
                if (sayDialogCanvas.renderMode != RenderMode.WorldSpace)
                {
                    whole.panelRectTranform.gameObject.GetComponent<Image>().color = playerColorBallon ? playerNonActiveDialogueBoxColor : nonActiveDialogueBoxColor;
                    whole.pointerRectTranform.gameObject.GetComponent<Image>().color = playerColorBallon ? playerNonActiveDialogueBoxColor : nonActiveDialogueBoxColor;
                }
                else
                {
                    whole.panelRectTranform.gameObject.GetComponent<Image>().color = playerColorBallon ? playerNonActiveDialogueBoxColor : nonActiveDialogueBoxColor;
                    whole.pointerRectTranform.gameObject.GetComponent<Image>().color = playerColorBallon ? playerNonActiveDialogueBoxColor : nonActiveDialogueBoxColor;

                    sayDialogCanvas.sortingOrder = 10;
                }
            }
        }
    }

    public bool CheckCanSkipDialogue()
    {
#if UNITY_EDITOR
        if (skipAllText)
        {
            fastFowardButton.SetEnableFastFoward();
            return true;
        }
#endif
        if (!TG_Static.userSettingsData.AutoDialogue)
        {
            if (TG_Static.userSettingsData.SkipAllText)
            {
                fastFowardButton.SetEnableFastFoward();
                return true;
            }
            else if (TG_Static.profileData.DialoguesList.Contains(currentDialogueID))
            {
                fastFowardButton.SetEnableFastFoward();
                return true;
            }
        }

        fastFowardButton.SetDisableFastFoward();
        return false;
    }

    public bool GetFastFowardPress()
    {
        return fastFowardButton != null && fastFowardButton.pressed;
    }

}
