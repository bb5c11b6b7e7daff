// Stand-in for the splash-screen snippet (SplashScreenController): shows each splash for its duration, then raises onFinished.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class SplashScreenSettingsData
{
    public Sprite sprite;
    public float duration = 2f;
}

public class SplashScreenController : MonoBehaviour
{
    public Image image;
    public UnityEvent onFinished = new UnityEvent();
    private List<SplashScreenSettingsData> settingsData = new List<SplashScreenSettingsData>();

    public void SetSplashScreenSettingsData(List<SplashScreenSettingsData> data)
    {
        settingsData = data ?? new List<SplashScreenSettingsData>();
    }

    private void Start()
    {
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        foreach (SplashScreenSettingsData data in settingsData)
        {
            if (image)
                image.sprite = data.sprite;
            yield return new WaitForSeconds(data.duration);
        }
        onFinished.Invoke();
    }
}
