/*
 * Drives a Spine character's animations and the props and effects attached to it. RunAnimation
 * takes a list of track and animation requests. It renames drink animations for the iced variant
 * or strips a trailing two-digit alpha suffix, plays the first request for each track and queues
 * later ones. It then calls SetDrinkAndPhoneImage, which shows or hides the cup and phone slots
 * through slot alpha and starts the drink coroutine that spawns or toggles a steam particle on a
 * bone. Steam, cigarette and smoke particles are instantiated once, kept in private fields and
 * reused. After InitHandleEvent, Spine events are routed to audio and controller vibration, and a
 * second skeleton can be spawned for a rim light that fades out on hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using Com.TheFallenGames.OSA.CustomParams;
using Sirenix.OdinInspector;
using Spine;
using Spine.Unity;
using UnityEngine;

[Serializable]
public class TG_CharacterSpineData : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    public TG_ScriptableCharacterData characterDataSO;
    /// <summary>
    /// Tracks started by the latest RunAnimation call; StopAnimation and ClearAnimation clear only
    /// these, and RunAnimation uses the list to tell a track's first request from later ones.
    /// </summary>
    private List<int> trackID = new List<int>();
    public static string ICEDRINK_SLOTNAME = "IceCup";
    public static string DRINK_SLOTNAME = "Cup";
    public static string PHONE_SLOTNAME = "Smartphone";
    public static string STEAMDRINK_BONE = "steamPos";
    public static string CAMERAFACE_BONE = "bonecameraFace";
    public static string DRINKAUDIO_EVENT = "audioDrink";
    public static string RINGTONE_EVENT = "audioRingtone";
    /// <summary>
    /// Name of the slot whose colour alpha can be overridden by a two-digit animation suffix.
    /// </summary>
    public static string CHARACTER_EX_ALPHA = "merged";
	public  bool showDrink = false;
    public bool showPhone = true;
    
    /// <summary>
    /// Prefabs; the matching private fields below hold the single instance made from each.
    /// </summary>
    public GameObject drinkSteamParticle;
    public GameObject cigaratteParticle;
    public GameObject smokeParticle;
    [NonSerialized]
    private GameObject drinkSteamParticleSpawn;
    [NonSerialized]
    private GameObject cigaretteParticleSpawn;
    [NonSerialized]
    private GameObject smokeParticleSpawn;

    private SkeletonAnimation rimLightSkeletonAnimation;
    private GameObject rimLightEffectGameObject;

    /// <summary>
    /// These three are written only when TG_Static.saveLastAnimation is true, and
    /// RunLastActiveAnimation replays them.
    /// </summary>
    public string lastActiveAnimation = "";

    public bool loopLastActive = false;

    public int lastActiveID = 0;

    /// <summary>
    /// When false, drink and cup animations get "IceCup" appended and the iced cup slot is used
    /// instead of the hot one.
    /// </summary>
    public bool is_hot_normal = true;

	/// <summary>
	/// Handle to the running ShowDrink coroutine, so a new call can stop the old one first.
	/// </summary>
	private Coroutine showDrinkCorutine = null;

    /// <summary>
    /// Previous keeps the stored flag, Show forces true, Hide forces false; see
    /// ConvertShowItemToBool.
    /// </summary>
    public enum ShowItem
	{
		Previous, Show, Hide

	}
    private string _sortingLayerRimLight = "Character";
    private bool isInitTargetSlot = false;
    private Slot targetSlot;
    /// <summary>
    /// Working alpha for the target slot; it starts as a copy of the slot's setup colour and is
    /// changed only by a suffix in RunAnimation.
    /// </summary>
    private Color character_ex_alpha = new Color(1f,1f,1f,1f);
    private Color character_ex_alpha_default = new Color(1f,1f,1f,1f);
 
    private void Awake()
    {
        this.skeletonAnimation = base.GetComponent<SkeletonAnimation>();
        this.targetSlot = null;
    }
    private void Start()
    {
        if(!this.isInitTargetSlot)InitTargetSlot();
    }
    /// <summary>
    /// Finds the alpha slot once and hooks SetTargetSlotAlpha to UpdateComplete, so the override is
    /// written after each skeleton update; removing before adding keeps a single subscription. The
    /// flag is set even when the slot is missing, so the lookup is not repeated.
    /// </summary>
    private void InitTargetSlot(){
        if(this.isInitTargetSlot) return;
        this.targetSlot = this.skeletonAnimation.Skeleton.FindSlot(CHARACTER_EX_ALPHA);
        if(this.targetSlot != null){
            this.character_ex_alpha_default = targetSlot.GetColor();
            this.character_ex_alpha = new Color(this.character_ex_alpha_default.r, this.character_ex_alpha_default.g, this.character_ex_alpha_default.b, this.character_ex_alpha_default.a);
            this.character_ex_alpha.a = this.character_ex_alpha_default.a;
            this.skeletonAnimation.UpdateComplete -= new UpdateBonesDelegate(this.SetTargetSlotAlpha);
            this.skeletonAnimation.UpdateComplete += new UpdateBonesDelegate(this.SetTargetSlotAlpha);
        }
        this.isInitTargetSlot = true;
    }
    private void SetTargetSlotAlpha(ISkeletonAnimation anim){
        // The override is written only while the working alpha differs from the setup alpha,
        // leaving the slot to the animation otherwise.
        if(this.targetSlot != null && this.character_ex_alpha_default.a != this.character_ex_alpha.a){
            this.targetSlot.SetColor(this.character_ex_alpha);
        }
    }

    /// <summary>
    /// Each call subscribes HandleEvent and one delegate per listed handler again, so calling it
    /// twice delivers every event twice.
    /// </summary>
    public void InitHandleEvent(TG_ScriptableCharacterData characterDataSO)
    {   
        this.skeletonAnimation.AnimationState.Event += HandleEvent;

        this.characterDataSO = characterDataSO;

        if(characterDataSO.characterSpineEventHandlerList.Count > 0)
        {
            foreach(TG_CharacterSpineEventHandler eventHandler in characterDataSO.characterSpineEventHandlerList)
            {
                // The foreach variable is per iteration in C#, so each delegate forwards to its
                // own handler.
                skeletonAnimation.AnimationState.Event += delegate(TrackEntry trackEntry, Spine.Event e)
                {
                    eventHandler.EventHandler(this, trackEntry, e);
                };
            }
        }
    }

    /// <summary>
    /// Per-character clips from characterDataSO take priority over the audio manager's default
    /// drink and ringtone sounds; the ringtone also vibrates the controller, with 0.5 and 0.3 used
    /// when no data object is set.
    /// </summary>
    private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if(e.Data.Name == DRINKAUDIO_EVENT)
        {
            // Unity's bool conversion makes this false for a null or destroyed asset.
            if(characterDataSO && characterDataSO.drinkEffect)
            {
                TG_GenericSingelton<TG_AudioManager>.Instance.PlaySfx(characterDataSO.drinkEffect);
            }
            else
            {
                TG_GenericSingelton<TG_AudioManager>.Instance.PlayDrinkSFX();
            }
        }
        else if(e.Data.Name == RINGTONE_EVENT)
        {
            if(characterDataSO)
            {
                if(characterDataSO.ringtoneEffect)
                {
                    TG_GenericSingelton<TG_AudioManager>.Instance.PlaySfx(characterDataSO.ringtoneEffect);
                }
                else
                {
                    TG_GenericSingelton<TG_AudioManager>.Instance.PlayRingtoneSFX();
                }
                TG_GenericSingelton<TG_ControllerInputManager>.Instance.VibrateJoystick(characterDataSO.vibrateIntensity, characterDataSO.durationVibrate);
            }
            else
            {
                TG_GenericSingelton<TG_AudioManager>.Instance.PlayRingtoneSFX();
                TG_GenericSingelton<TG_ControllerInputManager>.Instance.VibrateJoystick(0.5f, 0.3f);
            }
        }
    }

    public void RunAnimation(List<Fungus.PortraitSpineAnimation> animationList, ShowItem showPhone, ShowItem showDrink)
    {
        this.HideVFXParticles();

        // A fresh list each call, so tracks from earlier calls that are not repeated keep playing
        // and are no longer cleared by StopAnimation.
        trackID = new List<int>();

        for(int i = 0; i < animationList.Count; i++)
		{
			// The first request for a track replaces it with SetAnimation; later requests for the
			// same track are queued by the else branch, using the raw name without the iced or
			// alpha rewrite.
			if(!trackID.Contains(animationList[i].trackID))
			{
				string animationName = animationList[i].animationName;

                if(!is_hot_normal) 
				{
					// Example: "sit_drink" becomes "sit_drinkIceCup" when the character is cold.
					if(animationName.IndexOf("_drink") >= 0) animationName = animationName + "IceCup";
					if(animationName.IndexOf("_cup") >= 0) animationName = animationName + "IceCup";
				}

                // A name that is not found but ends in two digits sets the alpha: "talk_50" gives
                // 50 / 100 = 0.5 and plays "talk". The regex guarantees two digits, so the parse
                // succeeds. The alpha is not reset by later names without a suffix.
                if(!CheckAnimationContain(this.skeletonAnimation.skeleton.Data.Animations, animationName)){
                    if(this.targetSlot != null && Regex.IsMatch(animationName, "_\\d{2}$")){
                        int alpha_payload = 0;
                        int.TryParse(animationName.Substring(animationName.Length - 2), out alpha_payload);
                        this.character_ex_alpha.a = alpha_payload / 100f;
                        animationName = Regex.Replace(animationName,"_\\d{2}$","");
                    }
                }

				if(CheckAnimationContain(this.skeletonAnimation.skeleton.Data.Animations, animationName))
				{
					trackID.Add(animationList[i].trackID);
					
					if(TG_Static.saveLastAnimation) 
						SaveLastActiveAnimation(animationList[i].trackID, animationName, animationList[i].loop);
					
					this.skeletonAnimation.AnimationState.SetAnimation(animationList[i].trackID, animationName, animationList[i].loop);
				}
				else
				{
                    // If the name still fails while didStart is false and the slot lookup has not
                    // run, the lookup is done now and the whole call restarts; isInitTargetSlot is
                    // then true, so the retry cannot recurse again.
                    if(!this.didStart && !this.isInitTargetSlot && Regex.IsMatch(animationName, "_\\d{2}$") && this.targetSlot == null){
                        InitTargetSlot();
                        RunAnimation(animationList, showPhone, showDrink);
                        return;
                    }
					// Missing animations are only logged, and their track is not recorded in
					// trackID.
					Debug.Log("!!! missing !!! : " + animationName + ":" + animationList[i].trackID);
				}
			}
			else
			{
				if(CheckAnimationContain(this.skeletonAnimation.skeleton.Data.Animations, animationList[i].animationName))
                {
					// Queued behind the track's current entry with a 2 second delay in Spine's
					// queue.
					this.skeletonAnimation.AnimationState.AddAnimation(animationList[i].trackID, animationList[i].animationName, animationList[i].loop, 2f);
                }
			}
		}

        // SetDrinkAndPhoneImage takes drink first, the reverse of this method's parameters; the
        // arguments are passed by name in the right order.
        SetDrinkAndPhoneImage(showDrink, showPhone);
    }

    /// <summary>
    /// Linear, exact, case-sensitive match on animation names.
    /// </summary>
    bool CheckAnimationContain(ExposedList<Spine.Animation> spineAnimations, string animationname)
    {
        foreach(Spine.Animation animation in spineAnimations)
        {
            if(animation.Name.ToString() == animationname)
            {
                return true;
            }
        }
        
        return false;
    }

    private void SaveLastActiveAnimation(int id, string name, bool loop)
    {
        this.lastActiveAnimation = name;
        this.lastActiveID = id;
        this.loopLastActive = loop;
    }

    /// <summary>
    /// Replays only what SaveLastActiveAnimation stored, on the same track and with the same loop
    /// flag.
    /// </summary>
    public void RunLastActiveAnimation()
    {
        this.skeletonAnimation.AnimationState.SetAnimation(lastActiveID, lastActiveAnimation, loopLastActive);
    }

	/// <summary>
	/// Clears the recorded tracks, returns bones and slots to the setup pose and hides the drink
	/// and cigarette particles; smoke is left as is.
	/// </summary>
	public void StopAnimation()
	{
		for(int i = 0; i < this.trackID.Count; i++)
		{
			this.skeletonAnimation.AnimationState.ClearTrack(this.trackID[i]);
		}
		this.skeletonAnimation.skeleton.SetToSetupPose();

		HideVFXParticles();
	}

	public void HideVFXParticles()
	{
		HideVFXDrinkParticle();
		HideVFXCigaretteParticle();
	}
    public void HideVFXDrinkParticle()
	{
		if(drinkSteamParticleSpawn)
			drinkSteamParticleSpawn.SetActive(false);
	}
	public void HideVFXCigaretteParticle()
	{
		if(cigaretteParticleSpawn)
			cigaretteParticleSpawn.SetActive(false);
	}

    /// <summary>
    /// Unlike StopAnimation, this keeps the current pose and the particles.
    /// </summary>
    public void ClearAnimation()
	{
		for(int i = 0; i < this.trackID.Count; i++)
		{
			this.skeletonAnimation.AnimationState.ClearTrack(this.trackID[i]);
		}
	}

    /// <summary>
    /// Resets the stored flags only; slots change on the next ShowDrink or ShowPhone.
    /// </summary>
    public void ResetDrinkAndPhoneVariable()
    {
        showDrink = false;
        showPhone = true;
    }

    /// <summary>
    /// Stopping the previous coroutine first keeps at most one ShowDrink running.
    /// </summary>
    public void SetDrinkAndPhoneImage(ShowItem showDrink, ShowItem showPhone)
    {
		if(showDrinkCorutine != null)
		{
			StopCoroutine(showDrinkCorutine);
			showDrinkCorutine = null;
		}
		showDrinkCorutine = StartCoroutine(ShowDrink(showDrink));

        ShowPhone(showPhone);
    }

    /// <summary>
    /// Resolves the drink flag, then sets the cup slots. The cold path shows the iced cup, hides
    /// the steam and ends at once, because ShowCupIceCpu returns false. The hot path waits 0.01
    /// seconds and then checks the Cup slot's attachment to spawn, show or hide the steam.
    /// </summary>
    public IEnumerator ShowDrink(ShowItem showItemType)
    {
		this.showDrink = ConvertShowItemToBool(showItemType, this.showDrink);

		if(!ShowCupIceCpu(this.is_hot_normal))
			yield break;

		yield return new WaitForSeconds(0.01f);

		if(!this.is_hot_normal)
			if(!ShowCupIceCpu(this.is_hot_normal))
				yield break;


        if(this.showDrink)
        {
            if(drinkSteamParticleSpawn == null)
            {
                 // Steam needs the Cup slot to exist and carry an attachment at that moment; the
                 // first time, it is instantiated on the steamPos bone.
                 if(this.skeletonAnimation.Skeleton.FindSlot(TG_CharacterSpineData.DRINK_SLOTNAME) != null &&
                    this.skeletonAnimation.Skeleton.FindSlot(TG_CharacterSpineData.DRINK_SLOTNAME).Attachment != null)
				{

					this.drinkSteamParticleSpawn = CreateVFXOnBone(this.drinkSteamParticle, STEAMDRINK_BONE);

				}
           }
            else 
            {
                if(this.skeletonAnimation.Skeleton.FindSlot(TG_CharacterSpineData.DRINK_SLOTNAME) != null &&
                    this.skeletonAnimation.Skeleton.FindSlot(TG_CharacterSpineData.DRINK_SLOTNAME).Attachment != null)
                {
					if(!drinkSteamParticleSpawn.activeSelf)  
					{

						// Play(true) restarts the particle system and its children before the
						// object is shown again.
						drinkSteamParticleSpawn.GetComponent<ParticleSystem>().Play(true);
						drinkSteamParticleSpawn.SetActive(true);
					}
                }
                else
                {
                    drinkSteamParticleSpawn.SetActive(false);
                }
            }
        }
        else
        {
            // A false drink flag hides any steam that is showing.
            if(this.drinkSteamParticleSpawn != null &&  this.drinkSteamParticleSpawn.activeSelf) 
                this.drinkSteamParticleSpawn.SetActive(false);
        }
    }

	/// <summary>
	/// Instantiates the prefab as a child and adds a BoneFollower bound to this skeleton and the
	/// named bone; it returns null when no prefab is set.
	/// </summary>
	private GameObject CreateVFXOnBone(GameObject particle, string boneToFollowName)
	{
		GameObject boneFollowerVFX = null;

		if(particle != null)
		{
			boneFollowerVFX = Instantiate(particle, transform);

			var boneFollower = boneFollowerVFX.AddComponent<BoneFollower>();
            boneFollower.skeletonRenderer = skeletonAnimation;
            boneFollower.SetBone(boneToFollowName);
		
            boneFollowerVFX.SetActive(true);
		}
			
		return boneFollowerVFX;
	}

    /// <summary>
    /// The first call instantiates the smoke; later calls move it to the new bone, reactivate it
    /// and call Animator.Play(0) on every call.
    /// </summary>
    public void CreateSmokeParticle(string boneToFollowName)
    {

            if(this.smokeParticleSpawn == null)
            {
				this.smokeParticleSpawn = CreateVFXOnBone(this.smokeParticle, boneToFollowName);
				this.smokeParticleSpawn.GetComponent<Animator>().Play(0);
            }
            else 
            {
				this.smokeParticleSpawn.GetComponent<BoneFollower>().SetBone(boneToFollowName);
				this.smokeParticleSpawn.SetActive(true);
				this.smokeParticleSpawn.GetComponent<Animator>().Play(0);
            }
    }

    /// <summary>
    /// Unlike smoke, a cigarette that is already active is only moved to the new bone and not
    /// replayed.
    /// </summary>
    public void CreateCigaratteParticle(string boneToFollowName)
    {
            if(this.cigaretteParticleSpawn == null)
            {
				this.cigaretteParticleSpawn = CreateVFXOnBone(this.cigaratteParticle, boneToFollowName);
				this.cigaretteParticleSpawn.GetComponent<Animator>().Play(0);
            }
            else 
            {
                this.cigaretteParticleSpawn.GetComponent<BoneFollower>().SetBone(boneToFollowName);
                if(this.cigaretteParticleSpawn.activeSelf == false)
                {
                    this.cigaretteParticleSpawn.SetActive(true);
                    this.cigaretteParticleSpawn.GetComponent<Animator>().Play(0);
                }
            }
    }


    /// <summary>
    /// Smoke is hidden only here; HideVFXParticles covers the drink and cigarette particles.
    /// </summary>
    public void HideSmoke()
    {
        if(this.smokeParticleSpawn && this.smokeParticleSpawn.activeSelf) 
            this.smokeParticleSpawn.SetActive(false);
    }

    /// <summary>
    /// Needs characterDataSO, set by InitHandleEvent or in the inspector; without a flash skeleton
    /// asset nothing happens.
    /// </summary>
    public void ShowRimLightEffect()
    {
        SkeletonDataAsset rimLightSkeletonDataAsset = this.characterDataSO.skeletonDataCharacterFlashEffect;

        if(rimLightSkeletonDataAsset != null)
        {
            SetupRimLightEffect(rimLightSkeletonDataAsset);
        }
    }

    public void HideRimLightEffect()
    {
        StartCoroutine(this.DoHideRimLightEffect());
    }

    /// <summary>
    /// Lowers the rim skeleton's alpha by deltaTime / 0.3 per frame, so a full fade from 1 takes
    /// about 0.3 seconds. At 60 fps that is about 0.056 per frame, around 18 frames. It then hides
    /// the object and restores alpha 1 for the next show.
    /// </summary>
    private IEnumerator DoHideRimLightEffect()
    {
        if(this.rimLightSkeletonAnimation)
        {
            float endValue = 0;
            var skeleton = this.rimLightSkeletonAnimation.skeleton;

            while(skeleton.A > endValue)
            {
               float deltaVariable = Time.deltaTime / 0.3f;

               // Yielding a float makes Unity resume on the next frame.
               yield return skeleton.A = Mathf.Clamp(skeleton.A - deltaVariable, endValue, 1);
            }

            rimLightEffectGameObject?.SetActive(false);
            skeleton.A = 1f;
        }
        else
        {
            rimLightEffectGameObject?.SetActive(false); 
        }
    }

    /// <summary>
    /// Creates the rim-light child once, then on every call reassigns its skeleton data while
    /// inactive and reinitializes it. Sorting order -1 on the "Character" layer places it below
    /// order 0. It then plays the main skeleton's current animation name plus "-Thunder" once, for
    /// example "idle-Thunder", when that animation exists.
    /// </summary>
    private void SetupRimLightEffect(SkeletonDataAsset rimLightSkeletonDataAsset)
    {
        if(rimLightEffectGameObject == null)
        {
            rimLightEffectGameObject = Instantiate(new GameObject(), transform);
            rimLightEffectGameObject.name = this.characterDataSO.characterName + "RimLight";

            rimLightSkeletonAnimation = rimLightEffectGameObject.AddComponent<SkeletonAnimation>();
        }

        rimLightEffectGameObject.SetActive(false);

        rimLightSkeletonAnimation.skeletonDataAsset = rimLightSkeletonDataAsset;
        rimLightSkeletonAnimation.Initialize(true);
        
        // The MeshRenderer comes with spine-unity's SkeletonAnimation component, which is added
        // above.
        MeshRenderer mr = rimLightEffectGameObject.GetComponent<MeshRenderer>();
        mr.sortingLayerName = _sortingLayerRimLight;
        mr.sortingOrder = -1;

        string thunderAnimName = skeletonAnimation.AnimationName + "-Thunder";

        if(CheckAnimationContain(rimLightSkeletonAnimation.skeleton.Data.Animations, thunderAnimName))
        {
		    rimLightSkeletonAnimation.AnimationState.SetAnimation(0, thunderAnimName, false);
        }
		
        rimLightEffectGameObject.SetActive(true);
    }

    /// <summary>
    /// The resolved flag is stored, so a later Previous reuses it, for example after SetSkin.
    /// </summary>
    public void ShowPhone(ShowItem showItemType)
    {
		this.showPhone = ConvertShowItemToBool(showItemType, this.showPhone);

        this.ShowSlotItem(TG_CharacterSpineData.PHONE_SLOTNAME, showPhone);
    }

    public bool ConvertShowItemToBool(ShowItem showItemType, bool variable)
    {
		switch(showItemType)
		{
			case ShowItem.Show: return true;
			case ShowItem.Hide: return false;
			default: return variable;
		}
    }

    /// <summary>
    /// Exactly one of the hot and iced cups can be visible, the other forced hidden; the return
    /// value tells ShowDrink whether the hot path continues.
    /// </summary>
    public bool ShowCupIceCpu(bool isHotNormal)
    {
        if(isHotNormal)
        {
            this.ShowSlotItem(TG_CharacterSpineData.DRINK_SLOTNAME, this.showDrink);
            this.ShowSlotItem(TG_CharacterSpineData.ICEDRINK_SLOTNAME, false);
        }
        else
        {
            this.ShowSlotItem(TG_CharacterSpineData.DRINK_SLOTNAME, false);
            this.ShowSlotItem(TG_CharacterSpineData.ICEDRINK_SLOTNAME, this.showDrink);
			this.HideVFXDrinkParticle();
        }

		return isHotNormal;
    }

    /// <summary>
    /// Visibility is driven by slot alpha: showing raises alpha to 1 only when it is 0, so a
    /// partial alpha set elsewhere is kept, and hiding sets it to 0. Any exception is swallowed.
    /// </summary>
    public void ShowSlotItem(string slotName, bool isShow)
    {
        try
        {
            Slot slot = this.skeletonAnimation.Skeleton.FindSlot(slotName);
            if(slot != null)
            {
                if(isShow)
                {
                    if(slot.A == 0) slot.A = 1;
                }
                else
                    slot.A = 0;
            }
        }
        catch{}
    }

    /// <summary>
    /// Blank or unknown skin names are ignored. SetSlotsToSetupPose resets slot attachments and
    /// colours, so LateUpdate refreshes the mesh and the stored drink and phone flags are reapplied
    /// with Previous.
    /// </summary>
    public void SetSkin(string skinName)
    {
        if(string.IsNullOrWhiteSpace(skinName)) return;
        if(this.skeletonAnimation.Skeleton.Data.FindSkin(skinName) == null) return;

        this.skeletonAnimation.Skeleton.SetSkin(skinName);
        this.skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        this.skeletonAnimation.LateUpdate();
        
        SetDrinkAndPhoneImage(ShowItem.Previous, ShowItem.Previous);

    }
	public string SkinName
	{ 
        get
        {
            // Null when the skeleton has no skin set.
            return this.skeletonAnimation.Skeleton.Skin?.Name;
        }
    }

	/// <summary>
	/// Only stores the flag; it takes effect on the next RunAnimation or ShowDrink.
	/// </summary>
	public void SetHotCold(bool is_hot)
	{	
		this.is_hot_normal = is_hot;
	}
}
