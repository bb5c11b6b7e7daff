/*
 * Spawns one expo button per language key under buttonsInstantiatePanel, names it from the key,
 * initialises it and appends it to buttonList.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class TG_MainMenuButtonExpoPanel : TG_MainMenuButtonPanel
{
    public GameObject expoButtonPrefab;
    public GameObject buttonsInstantiatePanel;

    public void CreateButton(string languageKey, Action action)
    {
        TG_MainMenuButtonExpo button =
            Instantiate(expoButtonPrefab, buttonsInstantiatePanel.transform).GetComponent<TG_MainMenuButtonExpo>();
        button.gameObject.name = "PlayButton" + languageKey + "ExpoPanel";
        button.InitButtonExpo(languageKey, action);
        // Uses the count before adding; for example, the third button created gets index 2.
        button.SetMenuIndex(buttonList.Count);
        buttonList.Add(button);
    }
}
