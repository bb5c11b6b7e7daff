/*
 * Asset holding the splash screen entry list that the splash managers hand to
 * SplashScreenController; the property returns the field's list itself.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SplashScreenSettingSO", menuName = "Splash Screen/Splash ScreenSettings", order = 0)]
public class TG_SplashScreenSettingsScriptableObject : ScriptableObject
{
    [SerializeField]
    private List<SplashScreenSettingsData> _splashScreenSettingsDataList;

    public List<SplashScreenSettingsData> SplashScreenSettingsDataList { get => _splashScreenSettingsDataList; }
}
