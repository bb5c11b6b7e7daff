/*
 * Wires an information button, sets its navigation and sets the info text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TG_BrewInfoUI : MonoBehaviour
{
    [SerializeField] private Button buttonInformation;
    [SerializeField] private Text informationBrewText;

    /// <summary>
    /// Each call adds another listener, so calling it twice runs the action twice per click.
    /// </summary>
    public void InitBrewInformationButton(Action action)
    {
        buttonInformation.onClick.AddListener(() =>
        {
            action();
        });
    }

    public void SetButtonBrewInformationNavigation(Navigation navigation)
    {
        buttonInformation.navigation = navigation;
    }

    public void SetBrewInformation(string text)
    {
        informationBrewText.text = text;
    }
}
