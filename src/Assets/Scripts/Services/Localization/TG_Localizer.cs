/*
 * Looks up translated text through I2's LocalizationManager for the game's newspapers, cutscenes,
 * endless-mode dialogue, credits, character names, drinks, ingredients and prompts. Single-term
 * methods build a term path from a category prefix and pass it to DirectLocalization, which turns
 * blank tags and lookup exceptions into an empty string. Collection methods each fetch the full
 * term list, keep terms that start with one category prefix, and translate each match. Every
 * result is in whatever language is current at call time, so ChangeLanguage must run before a
 * lookup for that lookup to use the new language. The class keeps no cached results; TG_Static is
 * the only outside state it reads or writes.
 */
using System;
using System.Collections.Generic;
using VelnoDex.BaristaLife;
using I2.Loc;
using UnityEngine;

public class TG_Localizer
{
    //Localization Tags
    //General
    public readonly string newsSmallCategory = "newspaper/smallNews";
    public readonly string newsBigCategory = "newspaper/bigNews";
    public readonly string newsDailyCategory = "newspaper/headlineDay";

    /// <summary>
    /// Collection methods match these prefixes with StartsWith. The trailing underscore keeps, for
    /// example, "openingCutscene/cutscene1_" from matching a term that begins
    /// "openingCutscene/cutscene10_".
    /// </summary>
    public readonly string creditopeningcutscene = "openingCutscene/credit";
    public readonly string openingcutscene1 = "openingCutscene/cutscene1_";
    public readonly string openingcutscene2 = "openingCutscene/cutscene2_";
    public readonly string openingcutscene3 = "openingCutscene/cutscene3_";
    public readonly string openingcutscene4 = "openingCutscene/cutscene4_";

    public readonly string openingcutsceneDemo1 = "openingCutsceneDemocutscene1_";
    public readonly string openingcutsceneDemo2 = "openingCutsceneDemocutscene2_";
    public readonly string openingcutsceneDemo3 = "openingCutsceneDemocutscene3_";

    public readonly string endingCutscene1 = "endingCutscene/cutscene1_";
    public readonly string endingCutscene2 = "endingCutscene/cutscene2_";
    public readonly string endingCutscene3 = "endingCutscene/cutscene3_";
    public readonly string endingCutscene4 = "endingCutscene/cutscene4_";

    /// <summary>
    /// DailyCutsceneLocalization appends the day number and an underscore to this prefix before
    /// matching.
    /// </summary>
    public readonly string dailycutscene = "dailyCutscene/dailyCutscene";

    public readonly string freeBrewDialogueEndlessMode = "endlessModeDialog/freeBrewDialogue";

    /// <summary>
    /// RequestDrinkDialogueLocalization groups terms by the digit at the end of each of these three
    /// prefixes.
    /// </summary>
    public readonly string requestDialogueEndlessModeIngredients = "endlessModeDialog/requestDialog1";
    public readonly string requestDialogueEndlessModeStats = "endlessModeDialog/requestDialog2";
    public readonly string requestDialogueEndlessModeDrinkName = "endlessModeDialog/requestDialog3";

    public readonly string freeBrewResponseDialogueEndlessMode = "endlessModeDialog/freeBrewResponseDialogue";
    public readonly string freeBrewResponseNewDialogueEndlessMode = "endlessModeDialog/freeBrewResponseNewDialogue";

    public readonly string oepningDialogueEndlessMode = "endlessModeDialog/openingDialogue";
    public readonly string closingDialogueEndlessMode = "endlessModeDialog/closingDialogue";

    public readonly string creditsTerm = "creditsLocalization/creditData";
    /// <summary>
    /// Constants that end in "/" are joined directly to a term name. Those without a slash either
    /// get "/" added by the caller (KEY_NEWSPAPER, TERM_SOCMED_PROFILE) or are used as bare
    /// StartsWith prefixes (KEY_DRINK_LIST, DRINK_DESC, KEY_DIALOGUE_ENDLESSMODE). A bare prefix
    /// also matches any longer category name that starts with the same letters.
    /// </summary>
    public const string GENERAL_UI = "generalUI/";
    public const string KEY_NEWSPAPER = "newspaper";
    public const string OPENING_CUTSCENE = "openingCutscene";
    public const string OPENING_CUTSCENE_DEMO = "openingCutsceneDemo";
    public const string KEY_CREDITS = "creditsLocalization";

    public const string ENDING_CUTSCENE = "endingCutscene/";
    public const string CREDIT_CUTSCENE = "credit/";
    public const string DRINK_DESC = "drinkDescription";
    public const string DAILY_CUTSCENE = "dailyCutscene";
    public const string KEY_DRINK_LIST = "drinkList";
    public const string KEY_DIALOGUE_ENDLESSMODE = "endlessModeDialog";

    //Override Text
    public const string TERM_SOCMED_PROFILE = "characterInfo";

    /// <summary>
    /// OverrideDailyLocalization joins this prefix directly to its tag.
    /// </summary>
    public const string OVERRIDE_DAILYTEXT = "dailyCutsceneOverride/";

    //Character Name
    public const string CHARACTERNAME = "characterName/";

    //Apps
    public const string APPS_UI = "appsUI/";

    //Drink Name Formula
    public const string DRINKNAMEFORMULA = "drinkNameFormula/";

    public const string BREW_UI = "brewingUI/";

    //General Localization
    //General
    public const string artBy = GENERAL_UI + "artByGallery";
    public const string page = GENERAL_UI + "page";

    public const string welcomeBarista = GENERAL_UI + "welcome";

    //Pop Up
    public const string POPUP_TERM = "popUpUI/";

    /// <summary>
    /// These are compile-time concatenations, so SAVE_POPUP is the single literal
    /// "popUpUI/saveGamePopUp".
    /// </summary>
    public const string SAVE_POPUP = POPUP_TERM + "saveGamePopUp";
    public const string OVERWRITE_POPUP = POPUP_TERM + "saveGameOverwritePopUp";
    public const string LOAD_POPUP = POPUP_TERM + "loadGamePopUp";
    public const string LOADGAME_TITLE_POPUP = POPUP_TERM + "loadGameMainMenuPopUp";
    public const string LOADGAME_LASTPLAYED_POPUP = POPUP_TERM + "loadLastPlayedPopUp";
    public const string LOADGAME_GAMECLEARED_POPUP = POPUP_TERM + "loadGameClearedPopUp";
    public const string MAIN_MENU_POPUP = POPUP_TERM + "confirmationMainMenuPopUp";
    public const string COULDNT_LOAD_PROFILE_POPUP = POPUP_TERM + "couldntLoadProfileDataPopUp";

    //Socmed
    public const string PUBLICSOCIALMEDIA = APPS_UI + "publicSocialMedia";
    public const string FRIENDSSOCIALMEDIA = APPS_UI + "friendsSocialMedia";
    public const string CLOSEFRIENDSSOCIALMEDIA = APPS_UI + "closeFriendsSocialMedia";

    //Drink Name Formula
    public const string GENERAL_DRINKNAMEFORMULA = DRINKNAMEFORMULA + "generalDrinkNameFormula";
    /// <summary>
    /// GetDrinkNameFormulaLocalization strips "DrinkNameFormula" from these term names. That turns
    /// the three formulas into the keys "general", "latte" and "sameIngredient".
    /// </summary>
    public const string LATTE_DRINKNAMEFORMULA = DRINKNAMEFORMULA + "latteDrinkNameFormula";
    public const string SAMEINGREDIENT_DRINKNAMEFORMULA = DRINKNAMEFORMULA + "sameIngredientDrinkNameFormula";

    /// <summary>
    /// This term also starts with CHARACTERNAME, so GetLocalizationCharacterName picks it up as
    /// well, under the key "playernamedefault".
    /// </summary>
    public const string PLAYERNAME_DEFAULT = CHARACTERNAME + "playerNameDefault";

    /// <summary>
    /// ChangeLanguage is the only caller. A non-blank language is applied to LocalizationManager
    /// and stored in TG_Static.userSettingsData.
    /// </summary>
    private void InitLocalization(string language = "")
    {
        if (!string.IsNullOrWhiteSpace(language))
        {
            LocalizationManager.CurrentLanguage = language;
            TG_Static.userSettingsData.CurrentLanguage = language;
        }
        else
        {
            // Null, empty or whitespace input falls back to "English" here, and the stored user
            // setting is left unchanged.
            LocalizationManager.CurrentLanguage = "English";
            LocalizationManager.CurrentLanguage = "English";
        }
    }

    /// <summary>
    /// Return a direct translation form an original localization manager
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public string DirectLocalization(string tag)
    {
        // A blank tag returns "" without a lookup, so callers can test the result with
        // IsNullOrEmpty or IsNullOrWhiteSpace to detect "no text".
        if (string.IsNullOrWhiteSpace(tag)) return "";
        try
        {
            return LocalizationManager.GetTranslation(tag);
        }
        catch (Exception e)
        {
            // A lookup exception is logged and turned into "", so callers never see the exception.
            // GetPlayerNameDefaultLocalization and GetFriendCharacterNameLocalization rely on this
            // when they fall back on an empty result.
            Debug.LogError(e.Message);
            return "";
        }
    }

    /// <summary>
    /// For example, a tag "day3" is looked up as "dailyCutsceneOverride/day3".
    /// </summary>
    public string OverrideDailyLocalization(string tag)
    {
        var finalTag = OVERRIDE_DAILYTEXT + tag;
        return DirectLocalization(finalTag);
    }

    /// <summary>
    /// Change Language
    /// </summary>
    /// <param name="language"></param>
    public void ChangeLanguage(string language)
    {
        InitLocalization(language);
        // This runs after InitLocalization so that the cached default player name is translated in
        // the newly selected language.
        TG_Static.PLAYERDEFAULT_NAME = GetPlayerNameDefaultLocalization();
    }

    /// <summary>
    /// News Localization
    /// </summary>
    /// <param name="newsKey"></param>
    /// <returns></returns>
    public string NewsLocalization(string newsKey)
    {
        // A newsKey "x" becomes the term "newspaper/x".
        return DirectLocalization(KEY_NEWSPAPER + "/" + newsKey);
    }

    /// <summary>
    /// Small News Key Localization
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> SmallNewsLocalization()
    {
        // Each key in the returned dictionary is the full term, not the part after the prefix.
        Dictionary<string, string> localizedTermSmall = new Dictionary<string, string>();
        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            // The order of matches follows the order of GetTermsList.
            if (n.StartsWith(newsSmallCategory))
            {
                // Add throws on a repeated key, so this relies on each term appearing only once in
                // the terms list.
                localizedTermSmall.Add(n, LocalizationManager.GetTranslation(n));
            }
        }
        // An empty result comes back as null rather than an empty dictionary, so callers must
        // null-check. The big news, daily news and drink description methods below do the same.
        if (localizedTermSmall.Count > 0)
            return localizedTermSmall;
        else
            return null;
    }

    /// <summary>
    /// Big News Key Localization
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> BigNewsLocalization()
    {
        // This works the same way as SmallNewsLocalization, but with the "newspaper/bigNews"
        // prefix.
        Dictionary<string, string> localizedTermBig = new Dictionary<string, string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(newsBigCategory))
            {
                localizedTermBig.Add(n, LocalizationManager.GetTranslation(n));
            }
        }

        if (localizedTermBig.Count > 0)
            return localizedTermBig;
        else
            return null;

    }

    /// <summary>
    /// Daily News Key Localization
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> DailyNewsLocalization()
    {
        // This works the same way as SmallNewsLocalization, but with the "newspaper/headlineDay"
        // prefix.
        Dictionary<string, string> localizedTermDaily = new Dictionary<string, string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(newsDailyCategory))
            {
                localizedTermDaily.Add(n, LocalizationManager.GetTranslation(n));
            }
        }

        if (localizedTermDaily.Count > 0)
            return localizedTermDaily;
        else
            return null;

    }

    /// <summary>
    /// Drink list localization keys with their translations
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> DrinkDescriptionLocalization()
    {
        // Despite the method name, this collects every term that starts with the bare "drinkList"
        // prefix, names and descriptions alike, keyed by full term.
        Dictionary<string, string> localizedTermDrinkDesc = new Dictionary<string, string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(KEY_DRINK_LIST))
            {
                localizedTermDrinkDesc.Add(n, LocalizationManager.GetTranslation(n));
            }
        }

        if (localizedTermDrinkDesc.Count > 0)
            return localizedTermDrinkDesc;
        else
            return null;

    }

    /// <summary>
    /// Opening Cutscene localization
    /// </summary>
    /// <returns></returns>
    public List<List<string>> OpeningCutsceneLocalization()
    {
        // Each term lands in the first group whose prefix matches, because the checks form an
        // else-if chain. Lines inside a group keep the order of the terms list.
        List<List<string>> localizedTermOpeningCutscene = new List<List<string>>();

        List<string> tempcut1 = new List<string>();
        List<string> tempcut2 = new List<string>();
        List<string> tempcut3 = new List<string>();
        List<string> tempcut4 = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(openingcutscene1))
            {
                tempcut1.Add(LocalizationManager.GetTranslation(n));
            }
            else if (n.StartsWith(openingcutscene2))
            {
                tempcut2.Add(LocalizationManager.GetTranslation(n));
            }
            else if (n.StartsWith(openingcutscene3))
            {
                tempcut3.Add(LocalizationManager.GetTranslation(n));
            }
            else if (n.StartsWith(openingcutscene4))
            {
                tempcut4.Add(LocalizationManager.GetTranslation(n));
            }
        }

        // Empty groups are left out, so positions can shift. If only cutscene1 and cutscene3 have
        // terms, the result has two lists, and cutscene3's lines sit at index 1.
        if (tempcut1.Count > 0)
            localizedTermOpeningCutscene.Add(tempcut1);
        if (tempcut2.Count > 0)
            localizedTermOpeningCutscene.Add(tempcut2);
        if (tempcut3.Count > 0)
            localizedTermOpeningCutscene.Add(tempcut3);
        if (tempcut4.Count > 0)
            localizedTermOpeningCutscene.Add(tempcut4);

        // When none of the four groups has a term, the method returns null.
        if (localizedTermOpeningCutscene.Count > 0)
            return localizedTermOpeningCutscene;
        else
            return null;
    }

    /// <summary>
    /// Ending Cutscene localization
    /// </summary>
    /// <returns></returns>
    public List<List<string>> EndingCutsceneLocalization()
    {
        // Unlike the opening version, this list starts with four fixed slots, so slot index is
        // always the cutscene number minus one, and empty slots stay in place.
        List<List<string>> localizedTermEndingCutscene = new List<List<string>>
        {
            new List<string>(),
            new List<string>(),
            new List<string>(),
            new List<string>()
        };

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(endingCutscene1))
            {
                // GetTranslation is called here with explicit extra arguments, unlike the
                // one-argument calls elsewhere in this class.
                localizedTermEndingCutscene[0].Add(LocalizationManager.GetTranslation(n, true, 0, true));
            }
            else if (n.StartsWith(endingCutscene2))
            {
                localizedTermEndingCutscene[1].Add(LocalizationManager.GetTranslation(n, true, 0, true));
            }
            else if (n.StartsWith(endingCutscene3))
            {
                localizedTermEndingCutscene[2].Add(LocalizationManager.GetTranslation(n, true, 0, true));
            }
            else if (n.StartsWith(endingCutscene4))
            {
                localizedTermEndingCutscene[3].Add(LocalizationManager.GetTranslation(n, true, 0, true));
            }
        }

        // The list was built with four entries, so this always returns it, even when every slot is
        // empty.
        if (localizedTermEndingCutscene.Count > 0)
            return localizedTermEndingCutscene;
        else
            return null;
    }

    /// <summary>
    /// Credit Opening Cutscene localization
    /// </summary>
    /// <returns></returns>
    public List<string> CreditOpeningCutsceneLocalization()
    {
        // This returns an empty list, not null, when no term matches. All of the List<string>
        // methods below behave the same way.
        List<string> localizedTermCreditOpeningCutscene = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(creditopeningcutscene))
            {
                localizedTermCreditOpeningCutscene.Add(LocalizationManager.GetTranslation(n));
            }
        }

        return localizedTermCreditOpeningCutscene;
    }

    /// <summary>
    /// Daily Cutscene localization for the given day
    /// </summary>
    /// <returns></returns>
    public List<string> DailyCutsceneLocalization(int day)
    {
        // The result holds only the lines for the given day.
        List<string> localizedTermDailyCuscene = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            // For day 1, the prefix is "dailyCutscene/dailyCutscene1_". The trailing underscore
            // keeps day 1 from also collecting day 10 or 11.
            if (n.StartsWith(dailycutscene + day + "_"))
            {
                localizedTermDailyCuscene.Add(LocalizationManager.GetTranslation(n));
            }
        }

        return localizedTermDailyCuscene;
    }

    /// <summary>
    /// Get Drink Request Dialogue Localization
    /// </summary>
    /// <returns></returns>
    public List<List<string>> RequestDrinkDialogueLocalization()
    {
        // The three groups come from the prefixes ending in requestDialog1, requestDialog2 and
        // requestDialog3.
        List<List<string>> localizedRequestDrinkDialogues = new List<List<string>>();

        List<string> tempReqDial1 = new List<string>();
        List<string> tempReqDial2 = new List<string>();
        List<string> tempReqDial3 = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(requestDialogueEndlessModeIngredients))
            {
                tempReqDial1.Add(LocalizationManager.GetTranslation(n));
            }
            else if (n.StartsWith(requestDialogueEndlessModeStats))
            {
                tempReqDial2.Add(LocalizationManager.GetTranslation(n));
            }
            else if (n.StartsWith(requestDialogueEndlessModeDrinkName))
            {
                tempReqDial3.Add(LocalizationManager.GetTranslation(n));
            }
        }

        // The result always holds three lists, possibly empty, in this order: ingredients
        // (requestDialog1) at index 0, drink name (requestDialog3) at index 1, and stats
        // (requestDialog2) at index 2.
        localizedRequestDrinkDialogues.Add(tempReqDial1);
        localizedRequestDrinkDialogues.Add(tempReqDial3);
        localizedRequestDrinkDialogues.Add(tempReqDial2);

        return localizedRequestDrinkDialogues;
    }

    /// <summary>
    /// Get Free Brew Response Dialogue Localization
    /// </summary>
    /// <returns></returns>
    public List<string> FreeBrewResponseDialogueLocalization()
    {
        // The prefix "endlessModeDialog/freeBrewResponseDialogue" does not match the
        // "freeBrewResponseNewDialogue" terms. Those are collected separately by the next method.
        List<string> localizedFreeBrewResponseDialogues = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(freeBrewResponseDialogueEndlessMode))
            {
                localizedFreeBrewResponseDialogues.Add(LocalizationManager.GetTranslation(n));
            }
        }

        return localizedFreeBrewResponseDialogues;
    }

    /// <summary>
    /// Get Free Brew Response New Dialogue Localization
    /// </summary>
    /// <returns></returns>
    public List<string> FreeBrewResponseNewDialogueLocalization()
    {
        List<string> localizedFreeBrewResponseDialogues = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(freeBrewResponseNewDialogueEndlessMode))
            {
                localizedFreeBrewResponseDialogues.Add(LocalizationManager.GetTranslation(n));
            }
        }

        return localizedFreeBrewResponseDialogues;
    }

    /// <summary>
    /// Get Opening Endless Mode Dialogue Localization
    /// </summary>
    /// <returns></returns>
    public List<string> OpeningEndlessModeDialogueLocalization()
    {
        // This collects every term that starts with "endlessModeDialog/openingDialogue", in
        // terms-list order.
        List<string> localizedOpeningEndlessModeDialogues = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(oepningDialogueEndlessMode))
            {
                localizedOpeningEndlessModeDialogues.Add(LocalizationManager.GetTranslation(n));
            }
        }

        return localizedOpeningEndlessModeDialogues;
    }

    /// <summary>
    /// Get Closing Endless Mode Dialogue Localization
    /// </summary>
    /// <returns></returns>
    public List<string> ClosingEndlessModeDialogueLocalization()
    {
        // This collects every term that starts with "endlessModeDialog/closingDialogue", in
        // terms-list order.
        List<string> localizedClosingEndlessModeDialogues = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(closingDialogueEndlessMode))
            {
                localizedClosingEndlessModeDialogues.Add(LocalizationManager.GetTranslation(n));
            }
        }

        return localizedClosingEndlessModeDialogues;
    }

    /// <summary>
    /// Get Credits Localization
    /// </summary>
    /// <returns></returns>
    public List<string> CreditsLocalization()
    {
        // Each credits line is one term under the "creditsLocalization/creditData" prefix, kept in
        // terms-list order.
        List<string> localizedCredits = new List<string>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string n in terms)
        {
            if (n.StartsWith(creditsTerm))
            {
                localizedCredits.Add(LocalizationManager.GetTranslation(n));
            }
        }

        return localizedCredits;
    }

    /// <summary>
    /// Get Friend Character Name Localization
    /// </summary>
    /// <param name="term"></param>
    /// <returns></returns>
    public string GetFriendCharacterNameLocalization(string term)
    {
        // This is the fallback term "characterName/<term>", used only when the friend-specific
        // term gives blank text.
        var unknownName = CHARACTERNAME + term;
        var finalTerm = DirectLocalization("characterNameFriend/" + term);
        // DirectLocalization returns "" on failure, so a missing friend entry falls through to the
        // general character name.
        if (string.IsNullOrWhiteSpace(finalTerm)) return DirectLocalization(unknownName);
        return finalTerm;
    }

    /// <summary>
    /// Get LastPlayed Barista Profile Localization for Socmed
    /// </summary>
    /// <param name="term"></param>
    /// <returns></returns>
    public string GetSocialMediaProfileLocalization(string term)
    {
        // For example, a term "x" is looked up as "characterInfo/x".
        var profileTerm = TERM_SOCMED_PROFILE + "/" + term;
        var result = DirectLocalization(profileTerm);

        // Every "{$barista_name}" in the text is replaced with the current profile name from
        // TG_Static.profileData. Text without the placeholder is returned unchanged.
        if (result.Contains("{$barista_name}"))
        {
            return result.Replace("{$barista_name}", TG_Static.profileData.ProfileName);
        }
        else
        {
            return result;
        }
    }

    /// <summary>
    /// Get String Press Any Button Localization 
    /// Shown on Start Screen and Mouse Tracker
    /// </summary>
    /// <returns></returns>
    public string GetLocalizationPressAnyText()
    {
        // The term is chosen from the platform and, on desktop, from the controller type.
        var tempPlatform = TG_Static.currentPlatform;
        var tempResult = "";
        // On desktop, the joystick term is used only while the controller state is JOYSTICK; any
        // other state gets the PC wording.
        if (tempPlatform == TG_Static.Platform.DEKSTOP)
        {
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState ==
                TG_ControllerInputManager.ControllerType.JOYSTICK)
                tempResult = GENERAL_UI + "pressAnyButtonJoystick";
            else
                tempResult = GENERAL_UI + "pressAnyButtonPC";
        }
        else if (tempPlatform == TG_Static.Platform.ANDROID || tempPlatform == TG_Static.Platform.IOS)
        {
            // Android and iOS share the touch wording.
            tempResult = GENERAL_UI + "pressAnyButtonTouch";
        }
        else
        {
            // Any other platform uses the joystick wording.
            tempResult = GENERAL_UI + "pressAnyButtonJoystick";
        }

        return DirectLocalization(tempResult);
    }

    /// <summary>
    /// Get String Press Any Button Localization to skip credit or cutscene
    /// </summary>
    /// <returns></returns>
    public string GetLocalizationPressAnyTextToSkip()
    {
        // This follows the same platform and controller branching as GetLocalizationPressAnyText,
        // but picks the "ToSkip" terms.
        var term_result = "";
        var active_platform = TG_Static.currentPlatform;
        if (active_platform == TG_Static.Platform.DEKSTOP)
        {
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState ==
                TG_ControllerInputManager.ControllerType.JOYSTICK)
                term_result = GENERAL_UI + "pressAnyButtonJoystickToSkip";
            else
                term_result = GENERAL_UI + "pressAnyButtonPCToSkip";
        }
        else if (active_platform == TG_Static.Platform.ANDROID || active_platform == TG_Static.Platform.IOS)
        {
            term_result = GENERAL_UI + "pressAnyButtonTouchToSkip";
        }
        else
        {
            term_result = GENERAL_UI + "pressAnyButtonJoystick";
        }

        return DirectLocalization(term_result);
    }

    /// <summary>
    /// Get Localization for Default Player Name 
    /// </summary>
    /// <returns></returns>
    public string GetPlayerNameDefaultLocalization()
    {
        // The result of this method is what ChangeLanguage stores in TG_Static.PLAYERDEFAULT_NAME.
        var tempResult = DirectLocalization(PLAYERNAME_DEFAULT);
        // An empty translation, or a lookup that failed inside DirectLocalization, falls back to
        // the literal "Barista".
        if (string.IsNullOrEmpty(tempResult))
        {
            tempResult = "Barista";
        }

        return tempResult;
    }

    /// <summary>
    /// Get Free Brew Response Localization
    /// </summary>
    /// <param name="term"></param>
    /// <returns></returns>
    public string GetFreeBrewResponseLocalization(string term)
    {
        // For example, a term "x" becomes "endlessModeDialog/x", the same category as
        // KEY_DIALOGUE_ENDLESSMODE.
        var term_result = "endlessModeDialog/" + term;
        return DirectLocalization(term_result);
    }

    /// <summary>
    /// Get all character name that unlocked and locked
    /// Base on localizaton json file
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, TG_CharacterNameLocalizationData> GetLocalizationCharacterName()
    {
        // Results are keyed by the lower-cased name segment of each "characterName/" term. Each
        // entry pairs a known name with an unknown-name text.
        Dictionary<string, TG_CharacterNameLocalizationData> result =
            new Dictionary<string, TG_CharacterNameLocalizationData>();

        List<string> terms = LocalizationManager.GetTermsList();

        foreach (string term in terms)
        {
            if (term.StartsWith(CHARACTERNAME))
            {
                // CHARACTERNAME contains "/", so LastIndexOf never returns -1 here. For a term
                // "characterName/guard", this takes "guard".
                var nameValue = term.Substring(term.LastIndexOf("/") + 1);
                // Terms ending in "UnknownName" supply the hidden-name text. Any other term under
                // the prefix supplies the known name.
                if (term.EndsWith("UnknownName"))
                {
                    // "characterName/guardUnknownName" becomes the key "guard". Replace removes
                    // every occurrence of "UnknownName", not just the suffix, and the part before
                    // it must be non-empty for the capitalisation step below.
                    nameValue = nameValue.Replace("UnknownName", "").ToLower();
                    if (!result.ContainsKey(nameValue))
                    {
                        TG_CharacterNameLocalizationData value_N_Unknown =
                            new TG_CharacterNameLocalizationData();
                        // Until a known-name term for this key is seen, the display name is the
                        // key with its first letter upper-cased, for example "Guard".
                        value_N_Unknown.characterName = nameValue[0].ToString().ToUpper() + nameValue.Substring(1);
                        value_N_Unknown.unknownName = LocalizationManager.GetTranslation(term);
                        result.Add(nameValue, value_N_Unknown);
                    }
                    else
                    {
                        // The known-name term came first, so only the unknown text is filled in;
                        // its translated name is kept.
                        result[nameValue].unknownName = LocalizationManager.GetTranslation(term);
                    }
                }
                else
                {
                    // Lower-casing merges keys that differ only in case. If the unknown-name term
                    // was read first, this branch adds nothing, and the capitalised key stays as
                    // the name. The result therefore depends on term order.
                    nameValue = nameValue.ToLower();
                    if (!result.ContainsKey(nameValue))
                    {
                        TG_CharacterNameLocalizationData value_Known =
                            new TG_CharacterNameLocalizationData();
                        value_Known.characterName = LocalizationManager.GetTranslation(term);
                        // Known names start with the placeholder "????" until an "UnknownName"
                        // term for the same key overwrites it.
                        value_Known.unknownName = "????";
                        result.Add(nameValue, value_Known);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Return Lock Status Locaization for social media
    /// </summary>
    /// <returns></returns>
    public List<string> GetSocialMediaLockedStatusLocalization()
    {
        // This returns three strings in a fixed order. The first two come from the same
        // FRIENDSSOCIALMEDIA term, and the third is CLOSEFRIENDSSOCIALMEDIA.
        return new List<string>
        {
            DirectLocalization(FRIENDSSOCIALMEDIA),
            DirectLocalization(FRIENDSSOCIALMEDIA),
            DirectLocalization(CLOSEFRIENDSSOCIALMEDIA)
        };
    }

    /// <summary>
    /// Get all ingridents detail
    /// Include name and description
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> IngredientsLocalization(string term_str = "Name")
    {
        // With the default term_str "Name", a term "drinkDescription/milkName" gives the key
        // "milk". Other suffixes select other fields in the same way.
        Dictionary<string, string> result = new Dictionary<string, string>();

        List<string> terms = LocalizationManager.GetTermsList();
        foreach (string term in terms)
        {
            if (term.StartsWith(DRINK_DESC) &&
                term.EndsWith(term_str))
            {
                // A matching term with no "/" gives LastIndexOf -1, so the whole term is used
                // before the suffix is stripped.
                var keyValue = term.Substring(term.LastIndexOf("/") + 1);
                // Replace removes every occurrence of term_str in the segment, not only the
                // trailing one. Only the first term for a given key is kept.
                keyValue = keyValue.Replace(term_str, "");
                if (!result.ContainsKey(keyValue))
                {
                    result.Add(keyValue, LocalizationManager.GetTranslation(term));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Get all perdifined drink names
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> PredifiendDrinkNameLocalization()
    {
        // A term "drinkList/mochaName" gives the key "mocha". The single-argument overload below
        // rebuilds exactly this term from that key.
        Dictionary<string, string> result = new Dictionary<string, string>();

        List<string> terms = LocalizationManager.GetTermsList();
        foreach (string term in terms)
        {
            if (term.StartsWith(KEY_DRINK_LIST) && term.EndsWith("Name"))
            {
                // This takes the segment after the last "/". The whole term is kept when there is
                // no slash.
                var keyValue = term.Substring(term.LastIndexOf("/") + 1);
                keyValue = keyValue.Replace("Name", "");
                if (!result.ContainsKey(keyValue))
                {
                    result.Add(keyValue, LocalizationManager.GetTranslation(term));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Get per-difined drink name
    /// </summary>
    /// <returns></returns>
    public string PredifiendDrinkNameLocalization(string drinkKey)
    {
        // This is the inverse of the dictionary overload: drinkKey "mocha" is looked up as
        // "drinkList/mochaName".
        return DirectLocalization(KEY_DRINK_LIST + "/" + drinkKey + "Name");
    }

    /// <summary>
    /// Get per-difined drink decription
    /// </summary>
    /// <returns></returns>
    public string PredifiendDrinkDescriptionLocalization(string drinkKey)
    {
        // For example, drinkKey "mocha" is looked up as "drinkList/mochaDescription".
        return DirectLocalization(KEY_DRINK_LIST + "/" + drinkKey + "Description");
    }

    /// <summary>
    /// Return Drink Name Formula Localization
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> GetDrinkNameFormulaLocalization()
    {
        // Every term under "drinkNameFormula/" is included, with no suffix filter. The key is the
        // last path segment with "DrinkNameFormula" removed.
        Dictionary<string, string> result = new Dictionary<string, string>();

        List<string> terms = LocalizationManager.GetTermsList();
        foreach (string term in terms)
        {
            if (term.StartsWith(DRINKNAMEFORMULA))
            {
                var keyValue = term.Substring(term.LastIndexOf("/") + 1);
                // "latteDrinkNameFormula" becomes "latte". A segment without that text is kept
                // whole as its own key.
                keyValue = keyValue.Replace("DrinkNameFormula", "");
                if (!result.ContainsKey(keyValue))
                {
                    result.Add(keyValue, LocalizationManager.GetTranslation(term));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Return Stats Drink Localization
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> GetStatsDrinkLocalization()
    {
        // This keeps endless-mode dialogue terms that end in "ValueDrink". For example,
        // "endlessModeDialog/xValueDrink" gives the key "x".
        Dictionary<string, string> result = new Dictionary<string, string>();

        List<string> terms = LocalizationManager.GetTermsList();
        foreach (string term in terms)
        {
            // The bare "endlessModeDialog" prefix has no slash, so any category name that starts
            // with those letters also qualifies.
            if (term.StartsWith(KEY_DIALOGUE_ENDLESSMODE) &&
                term.EndsWith("ValueDrink"))
            {
                var keyValue = term.Substring(term.LastIndexOf("/") + 1);
                keyValue = keyValue.Replace("ValueDrink", "");
                if (!result.ContainsKey(keyValue))
                {
                    result.Add(keyValue, LocalizationManager.GetTranslation(term));
                }
            }
        }

        return result;
    }

    public Font GetFontLoclizationType(string type)
    {
        // The translated text of the type term is passed on as the term for
        // GetTranslatedObject<Font>, so the first lookup supplies the name the second one
        // resolves.
        return LocalizationManager.GetTranslatedObject<Font>(LocalizationManager.GetTranslation(type));
    }
}
