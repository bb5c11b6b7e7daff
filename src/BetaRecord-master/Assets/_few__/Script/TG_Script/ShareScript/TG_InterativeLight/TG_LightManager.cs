/*
 * Drives a lighting effect through an Animator and turns its events into blackout and light-on
 * reactions. The Play methods set Animator parameters and record in soundControl whether the next
 * reaction touches the music. The public OnBlackOutEffectAnimationEvent and
 * OnLightInEffectAnimationEvent raise OnBlackOutEffect or OnLightInEffect. The handlers subscribed
 * in OnEnable then stop or resume the music and show or hide the overlay. lightOn tracks the
 * current state and decides which character color GetCurrentConditionColor returns.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TG_LightManager : TG_GenericSingelton<TG_LightManager>
{
    public event Action OnBlackOutEffect;
    public event Action OnLightInEffect;

    [SerializeField]
    private GameObject blackOutOverlay; // 停電時顯示的覆蓋物件

    [SerializeField]
    private Light cafeDirectionalLight;

    [SerializeField]
    private Light outsideCafeDirectionalLight;

    [SerializeField]
    private Color blackOutCharacterColor = new Color32(50, 50, 50, 255);

    [SerializeField]
    private Color lightInCharacterColor = Color.white;

    [SerializeField]
    private Animator flashAnimation;

    [SerializeField]
    private AudioClip[] flashSfx;

    private const string FLASHANIMATION_VAR = "isFlash";
    private const string SWITCHLIGHT_VAR = "isSwitchLight";
    private const string LIGHTON_VAR = "lightOn";
    private const string FLICKERING_VAR = "isFlickering";

    /// <summary>
    /// lightOn mirrors the value last sent to the Animator's lightOn bool. soundControl is set by
    /// the flash, flicker, blackout and turn-on Play methods; the toggle leaves it unchanged.
    /// </summary>
    private bool lightOn = true;
    private bool soundControl = true;

    private static readonly int IsFlash = Animator.StringToHash("isFlash");
    private static readonly int IsSwitchLight = Animator.StringToHash("isSwitchLight");
    private static readonly int LightOn = Animator.StringToHash("lightOn");
    private static readonly int isFlickering = Animator.StringToHash("isFlickering");


    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the handlers attached only while
        // the component is enabled.
        OnBlackOutEffect += OnBlackOutEffectEvent;
        OnLightInEffect += OnTurnOnLightEffectEvent;
    }

    private void OnDisable()
    {
        OnBlackOutEffect -= OnBlackOutEffectEvent;
        OnLightInEffect -= OnTurnOnLightEffectEvent;
    }

    public Color GetCurrentConditionColor()
    {
        if (lightOn)
        {
            return lightInCharacterColor;
        }

        return blackOutCharacterColor;
    }

    public void PlayFlashSFX()
    {
        var count = flashSfx.Length;
        if (count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so index runs from 0 to
            // count - 1. An empty array plays no sound but still vibrates.
            var index = UnityEngine.Random.Range(0, count);
            TG_AudioManager.Instance.PlaySfx(flashSfx[index]);
        }

        TG_ControllerInputManager.Instance?.VibrateJoystick(0.5f, 0.3f);
    }

    public void PlayFlashEffect()
    {
        soundControl = true;
        flashAnimation.SetTrigger(IsFlash);
    }

    public void PlayFlickeringEffect()
    {
        // Flickering clears soundControl, so a blackout or light-on event during it leaves the
        // music alone.
        soundControl = false;
        flashAnimation.SetTrigger(isFlickering);
    }

    public void PlayBlackOutLightEffect()
    {
        soundControl = true;
        // The assignment inside the call sets lightOn to false and passes false to the Animator in
        // one step.
        flashAnimation.SetBool(LightOn, lightOn = false);
        flashAnimation.SetTrigger(IsSwitchLight);
    }

    public void OnBlackOutEffectAnimationEvent()
    {
        OnBlackOutEffect?.Invoke();
    }

    public void PlayTurnOnLightEffect()
    {
        soundControl = true;
        flashAnimation.SetBool(LightOn, lightOn = true);
        flashAnimation.SetTrigger(IsSwitchLight);
        blackOutOverlay.SetActive(false);
    }

    public void OnLightInEffectAnimationEvent()
    {
        OnLightInEffect?.Invoke();
    }

    public void OnBlackOutLightFlashOnEffect()
    {
        // Walks every character spine on every active stage and turns on its rim light;
        // OnBlackOutLightFlashOffEffect mirrors this to hide it.
        var stageList = Fungus.Stage.ActiveStages;

        for (var i = 0; i < stageList.Count; i++)
        {
            var findAllCharacterSpines = stageList[i].CharactersSpineOnStage;
            for (var j = 0; j < findAllCharacterSpines.Count; j++)
            {
                var charSpine = findAllCharacterSpines[j];
                var findSpine = charSpine.SpineState.characterSpineGameObject;
                var spineData = findSpine.GetComponent<TG_CharacterSpineData>();
                spineData?.ShowRimLightEffect();
            }
        }
    }

    public void OnBlackOutLightFlashOffEffect()
    {
        var stageList = Fungus.Stage.ActiveStages;

        for (var i = 0; i < stageList.Count; i++)
        {
            var findAllCharacterSpines = stageList[i].CharactersSpineOnStage;
            for (var j = 0; j < findAllCharacterSpines.Count; j++)
            {
                var charSpine = findAllCharacterSpines[j];
                var findSpine = charSpine.SpineState.characterSpineGameObject;
                var spineData = findSpine.GetComponent<TG_CharacterSpineData>();
                spineData?.HideRimLightEffect();
            }
        }
    }

    public void PlayToogleLightEffect()
    {
        // Toggling flips the current state and keeps whatever soundControl the last Play call
        // left.
        lightOn = !lightOn;
        flashAnimation.SetBool(LightOn, lightOn);
        flashAnimation.SetTrigger(IsSwitchLight);
    }

    private void Update()
    {
    }

    private void SetCharacterColor(Color color)
    {
    }

    private void OnBlackOutEffectEvent()
    {
        SetCharacterColor(blackOutCharacterColor);
        if (soundControl)
        {
            TG_GenericSingelton<TG_GameManager>.Instance.StopMusicPlayer();
        }

        blackOutOverlay?.SetActive(true);
    }

    private void OnTurnOnLightEffectEvent()
    {
        SetCharacterColor(lightInCharacterColor);
        if (soundControl)
        {
            TG_GenericSingelton<TG_GameManager>.Instance.ResumeMusicPlayer();
        }

        blackOutOverlay?.SetActive(false);
    }
}
