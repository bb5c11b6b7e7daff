/*
 * Plays a timed day-to-night cutscene. On Awake it resets the camera, gives every sky sprite one
 * shared copy of an HSV material and switches the building and cafe lights off. Start sets the
 * moon sprite and rain, then DoAnimation tweens the camera and the material toward nightHSV while
 * switching lights on in waves. TextAnimation runs alongside it, typing each cutscene line and
 * then a final date or override line, and only at its end sets canLoadScene. Update waits for that
 * flag and the next key or button press before changing to the in-game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TG_CutSceneAnimationManager : MonoBehaviour
{
    #region Variable
    public TG_RainParticleManager rainManager;
    [SerializeField]
    private SpriteRenderer[] sprite = new SpriteRenderer[0];


    /// <summary>
    /// Target values for the sky material's _HueShift, _Sat and _Val, reached after skySpeedChange
    /// seconds; the day values 0, 1 and 1 are set in Awake.
    /// </summary>
    [SerializeField]
    private HSV nightHSV = new HSV(128, 1f, 0.3f);
    
    [SerializeField] 
    private Material hsvMaterial;
    /// <summary>
    /// Runtime copy of hsvMaterial shared by every entry of sprite, so one set of tweens recolors
    /// all sky sprites together without changing the asset itself.
    /// </summary>
    private Material material;

    
    [SerializeField]
    private float skySpeedChange;

    [SerializeField] 
    private bool is_move_camera = true;

    [SerializeField]
    private Vector3 startPostionCamera = new Vector3(0, 1.5f, -10);
    
    [SerializeField]
    private Vector3 endPostionCamera = new Vector3(0, -1.5f, -10);

    /// <summary>
    /// Used as a tween duration in seconds, not a speed, and also decides when the text starts in
    /// TextAnimation.
    /// </summary>
    [SerializeField]
    private float cameraSpeed = 10f;

    [SerializeField]
    private GameObject[] highBuildingLightA= new GameObject[0];


    [SerializeField]
    private GameObject[] lowBuildingLightB = new GameObject[0];


    [SerializeField]
    private GameObject[] cafeLight = new GameObject[0];


    [SerializeField]
    private GameObject cafeTalkLight;


    [SerializeField]
    private SpriteRenderer moonSpriteRenderer;

    private Camera mainCamera;

    [SerializeField]
    private UnityEngine.UI.Text dialogueText;

    [SerializeField]
    private TG_BlinkingText pressAnyText;

    /// <summary>
    /// Typing time of the current line, at textSpeed seconds per character.
    /// </summary>
    private float durationType;

    [SerializeField]
    private float textSpeed;
    
    #endregion

    #region Unity Event function

    [SerializeField, Multiline]
    private List<string> textCutscene = new List<string>();
    private TG_ScriptableDailyData currentScriptableDailyData;

    /// <summary>
    /// Checks for initialization in TG_Static.
    /// Starts the daily cutscene BGM.
    /// Sets the main camera position.
    /// Prepares the sky material and turns off all building and cafe lights.
    /// </summary>
    private void Awake()
    {
        // Returns before any setup when TG_Static isn't initialized.
        if (!TG_Static.CheckInitialized()) return;
        TG_GenericSingelton<TG_AudioManager>.Instance.PlayDailyCutsceneBGM();
        mainCamera = Camera.main;
        mainCamera.transform.position = startPostionCamera;
        if (material == null)
        {
            material = Instantiate(hsvMaterial);
        }
        material.SetFloat(hueShift, 0f);
        material.SetFloat(sat, 1f);
        material.SetFloat(val, 1f);
        // One loop covers four arrays of different sizes, each guarded by its own length; lengths
        // 3, 5, 2 and 0 give five passes, and passes 3 and 4 touch only the low building lights.
        int length = Mathf.Max(highBuildingLightA.Length, lowBuildingLightB.Length, sprite.Length, cafeLight.Length);
        for (int i = 0; i <length; i++)
        {
            if(i < highBuildingLightA.Length)
                highBuildingLightA[i].SetActive(false);
            
            if(i<lowBuildingLightB.Length)
                lowBuildingLightB[i].SetActive(false);
            
            if(i<sprite.Length)
                sprite[i].material = material;
            
            if(i<cafeLight.Length)
                cafeLight[i].SetActive(false);
        }
        if (cafeTalkLight)
        {
            cafeTalkLight.SetActive(false);
        }
        pressAnyText.gameObject.SetActive(false);
        // Cached here because InitMoonSprite and TextAnimation read it later, from Start.
        currentScriptableDailyData = TG_Static.CurrentDay;
    }

    #region init moon sprite
    

    /// <summary>
    /// With no weather data the sprite is cleared but the renderer stays enabled, while a missing
    /// day or renderer hides the renderer instead.
    /// </summary>
    private void InitMoonSprite()
    {
        if (currentScriptableDailyData != null && moonSpriteRenderer != null)
        {
            // Get the daily weather data from the current day data.
            TG_WeatherDataScriptableObject dailyWeatherData = currentScriptableDailyData.weatherData;
            if (dailyWeatherData != null)
            {
                // Set the moonSpriteRenderer sprite to the moon sprite from the daily weather data.
                moonSpriteRenderer.sprite = dailyWeatherData.moonSprite;
            }
            else
            {
                // Clear the moonSpriteRenderer sprite.
                moonSpriteRenderer.sprite = null;
            }
        }
        else
        {
            if (moonSpriteRenderer)
            {
                moonSpriteRenderer.enabled = false;
            }
        }
    } 

    #endregion
    
    /// <summary>
    /// Initializes the moon sprite and rain, then plays the cutscene animation coroutine.
    /// </summary>
    private void Start()
    {
        InitMoonSprite();
        rainManager.ApplyCurrentRainData();
        
        StartCoroutine(DoAnimation());
    }

    /// <summary>
    /// Set true only at the end of TextAnimation, so input during the cutscene is ignored.
    /// </summary>
    private bool canLoadScene = false;
    private void Update()
    {
        if (InControl.InputUtils.anyKeyDown || InControl.InputManager.ActiveDevice.AnyButtonWasPressed)
        {
            //Function detect any keyboard input
            if (canLoadScene)
            {
                // Cleared first so presses in later frames don't start another scene change.
                canLoadScene = false;
                // An existing TG_ExpoBuildManager instance sends the player to "InGameDemoScene";
                // otherwise TG_Static.SCENE_INGAME is loaded with the same transition arguments.
                if (TG_GenericSingelton<TG_ExpoBuildManager>.Instance)
                {
                    pressAnyText.StopFadeText();
                    TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreenAsync("InGameDemoScene", false,true,false,
                        false,0.6f,0.3f, 0);
                }
                else
                {
                    pressAnyText.StopFadeText();
                    TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreenAsync
                        (TG_Static.SCENE_INGAME, false,true,false,
                            false,0.6f,0.3f, 0);
                }
                
            }
        }
    }
    

    #endregion

    #region Cafe Animation


    private IEnumerator DoAnimation()
    {
        // Text runs as its own coroutine, in parallel with the camera, sky and light steps below.
        StartCoroutine(TextAnimation());
        if (is_move_camera)
        {
            mainCamera.transform.DOLocalMove(endPostionCamera, cameraSpeed).SetDelay(0.5f);
        }
        // These three tweens run linearly over skySpeedChange seconds, moving the sky from 0, 1, 1
        // to nightHSV.
        material.DOFloat(nightHSV.hue, hueShift, skySpeedChange).SetEase(Ease.Linear);
        material.DOFloat(nightHSV.saturation, sat, skySpeedChange).SetEase(Ease.Linear);
        material.DOFloat(nightHSV.value, val, skySpeedChange).SetEase(Ease.Linear);
        
        int i;
        yield return new WaitForSeconds(2.1f);
        
        //set high building light 
        float wait = 1.5f / highBuildingLightA.Length;
        // Each building row lights up over about 1.5 s in total, so 6 lights wait 0.25 s each;
        // with an empty array the loop doesn't run and the divided value goes unused.
        for (i = 0; i < highBuildingLightA.Length; i++)
        {
            highBuildingLightA[i].SetActive(true);
            yield return new WaitForSeconds(wait);
        }

        //set cafe light
        StartCoroutine(CafeLightAnimation());
        
        //set low building light
        wait = 1.5f / lowBuildingLightB.Length;
        // Cafe lights were started just above as a separate coroutine, so they come on at 0.3 s
        // steps while this row lights up.
        for (i = 0; i < lowBuildingLightB.Length; i++)
        {
            lowBuildingLightB[i].SetActive(true);
            yield return new WaitForSeconds(wait);
        }
        
        yield return new WaitForSeconds(0.1f);
        
        // The talk light comes on last, about 0.1 s after the final low building light.
        if (cafeTalkLight)
        {
            cafeTalkLight.SetActive(true);
        } 
        yield return null;
        
    }
    /// <summary>
    /// Property IDs are computed once per class, so the SetFloat and DOFloat calls skip string
    /// lookups.
    /// </summary>
    private static readonly int hueShift = Shader.PropertyToID("_HueShift");
    private static readonly int sat = Shader.PropertyToID("_Sat");
    private static readonly int val = Shader.PropertyToID("_Val");

    private IEnumerator CafeLightAnimation()
    {
        for (int i = 0; i < cafeLight.Length; i++)
        {
            cafeLight[i].SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
    }

    private float delayTextTimer;

    private IEnumerator TextAnimation()
    {
        // With cameraSpeed 10 and delayTextTimer 0 this waits 9 s, plus the fixed 0.9 s, so typing
        // starts at 9.9 s; a negative delay skips the wait.
        float delay = cameraSpeed - (delayTextTimer + 1);
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        yield return new WaitForSeconds(0.9f);

        string tempCutsceneText;
        for (int i = 0; i < textCutscene.Count; i++)
        {
            // Cleared before each DOText so the new line types in from empty.
            dialogueText.text = "";
            tempCutsceneText = textCutscene[i];
            // With textSpeed 0.05, a 40-character line types over 2 s and the wait below lasts 3
            // s, leaving the full line readable for 1 s.
            durationType = textSpeed * tempCutsceneText.Length;
            dialogueText.DOText(tempCutsceneText, durationType).SetEase(Ease.Linear);
            yield return new WaitForSeconds(durationType + 1);
        }

        dialogueText.text = "";
        // The closing line is either a localized override chosen by the day data or the in-game
        // date from GetLongDateWithDay with ", \n" as separator.
        if (currentScriptableDailyData.overrideDailyCutsceneText)
        {
            tempCutsceneText = TG_Static.localizer.OverrideDailyLocalization(currentScriptableDailyData.overrideTextKey);
        }
        else
        {
            tempCutsceneText = TG_Static.GetLongDateWithDay(currentScriptableDailyData.InGameDateTime, ", \n");
        }

        durationType = textSpeed * tempCutsceneText.Length;
        dialogueText.DOText(tempCutsceneText, durationType).SetEase(Ease.Linear);
        yield return new WaitForSeconds(durationType + 1);
        pressAnyText.gameObject.SetActive(true);
        pressAnyText.StartFadeText();
        // Only now does Update accept a press to leave the cutscene.
        canLoadScene = true;
        yield return null;
    }

    private void InitDailyCutsceneText()
    {
        // Loads the lines for ingameDayKey + 1 and adds each line's typing time plus the 1 s
        // pause, matching TextAnimation's per-line wait; that delay then makes these lines end 0.1
        // s before cameraSpeed seconds after the text coroutine starts.
        textCutscene = TG_Static.localizer.DailyCutsceneLocalization(currentScriptableDailyData.ingameDayKey +1);
        for (int i = 0; i < textCutscene.Count; i++)
        {
            delayTextTimer = delayTextTimer + (textSpeed * textCutscene[i].Length) + 1;
        }
    }    

    #endregion

    #region Data Colour
    /// <summary>
    /// Serializable holder so nightHSV can be set in the Inspector; its three fields feed the three
    /// material tweens.
    /// </summary>
    [Serializable]
    public class HSV
    {
        public float hue;
        public float saturation;
        public float value;

        public HSV(float hue, float saturation, float value)
        {
            this.hue = hue;
            this.saturation = saturation;
            this.value = value;
        }
    }

    #endregion
}
