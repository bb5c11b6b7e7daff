/*
 * Picks the customer and the order for each endless-mode round and drives the single on-screen
 * character portrait. Initialize must run first: it fills the pool of unlocked characters and the
 * list of predefined drinks whose unlock condition passes, and the generator methods then draw
 * from these. A random drink is three ingredients, and GenerateStatsDrink turns one into a
 * shuffled subset of taste stats with tiers. RandomCharacter and SetFreeBrewModeCharacter both go
 * through CreatePortraitSpineObject, which reuses one spawned object and records
 * previousCharacter. The animation and drink-response methods then act on that object.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Fungus;

public class TG_EndlessModeRequestDrinkManager : MonoBehaviour
{
	[SerializeField] GameObject objectCharacterSpawnCanvas;
	[SerializeField] RectTransform stageCharacterSpawn;
	[SerializeField] GameObject characterPrefab;
	[SerializeField] TG_ScriptableCharacterData freeBrewCharacterData;
	public TG_ScriptableCharacterData FreeBrewCharacterData { get { return freeBrewCharacterData; } }
    /// <summary>
    /// Declared but not read or written in this class; the character pool used for picking is
    /// randomCharacterPool.
    /// </summary>
    List<TG_ScriptableCharacterData> characterDataList;
	public TG_CharacterSpineData characterSpawn;
    /// <summary>
    /// Set by CreatePortraitSpineObject and cleared by ClearCharacter. RandomCharacter uses it to
    /// avoid repeating the last customer, and CharacterResponseDrink reads its animations.
    /// </summary>
    [SerializeField] TG_ScriptableCharacterData previousCharacter;

    /// <summary>
    /// Candidates for the first ingredient of a random drink. They are also tested in
    /// GenerateRandomDrink to keep other base ingredients out of later slots.
    /// </summary>
    [SerializeField] List<TG_ScriptableIngredient> baseIngredients;
    [SerializeField] List<TG_ScriptableIngredient> ingredients;
    readonly List<TG_ScriptablePredefinedDrink> _currentPredefinedDrinkDataSo = new List<TG_ScriptablePredefinedDrink>();

    List<TG_ScriptableCharacterData> randomCharacterPool = new List<TG_ScriptableCharacterData>();
    [SerializeField] TG_PredefinedDrinkLibrarySO _predefinedDrinksLibrarySo;
    [SerializeField] TG_CharacterDataLibrarySO characterListLibrarySo;
    /// <summary>
    /// Only assigned when the pool has at least one unlocked character, so after a fallback it
    /// keeps its earlier value.
    /// </summary>
    int randomCharacterCount;
    RectTransform characterRectTransform;

	public void Initialize()
	{
		InitCharacterData();
		InitPredefinedDrinkData();
	}

	void InitCharacterData()
	{
        // Cleared first so that calling Initialize again does not add characters twice.
        randomCharacterPool.Clear();
        if (characterListLibrarySo)
        {
            int characterCount = TG_Static.profileData.UnlockedCharacterDataList.Count;
            for (int i = 0; i < characterCount; i++)
            {
                TG_ScriptableCharacterData scriptableCharacter = TG_Static.GetCharacterDataScriptableObject(TG_Static.profileData.UnlockedCharacterDataList[i].Key);
                // Keeps only unlocked characters whose data resolves and whose name key is in the
                // endless-mode library.
                if (scriptableCharacter && characterListLibrarySo.CheckCharacterContains(scriptableCharacter.characterNameKey))
                    randomCharacterPool.Add(scriptableCharacter);
            }
        }

        if(randomCharacterPool.Count <= 0)
        {
            Debug.LogWarning("profile data null, using 3 characters on first list");
            // With nothing unlocked or no library assigned, the pool holds just the free-brew
            // character.
            randomCharacterPool.Add(FreeBrewCharacterData);
        }
        else
            randomCharacterCount = randomCharacterPool.Count;
	}

	void InitPredefinedDrinkData()
	{
        List<TG_ScriptablePredefinedDrink> predefinedDrinkList = _predefinedDrinksLibrarySo.DataList;

        _currentPredefinedDrinkDataSo.Clear();
        for (int i = 0; i < predefinedDrinkList.Count; i++)
        {
            TG_ScriptablePredefinedDrink scriptablePredefinedDrink = predefinedDrinkList[i];
            // Only drinks whose unlock condition passes at Initialize time can be drawn by
            // GeneratePredefinedDrink.
            if (scriptablePredefinedDrink.CheckUnlockCondition())
                _currentPredefinedDrinkDataSo.Add(scriptablePredefinedDrink);
        }
	}

	public List<TG_ScriptableIngredient> GenerateRandomDrink()
    {
        List<TG_ScriptableIngredient> resultIngredients = new List<TG_ScriptableIngredient>();

        int baseCount = baseIngredients.Count;
        int count = ingredients.Count;
        // Always yields exactly three ingredients, and the same ingredient may appear more than
        // once.
        while (resultIngredients.Count < 3)
        {
            TG_ScriptableIngredient selection;
            if (resultIngredients.Count == 0)
            {
                // Unity's integer Random.Range excludes its maximum, so this draws 0..999 before
                // wrapping. For example, with 3 base ingredients the index is 0, 1 or 2.
                int rand = Random.Range(0, 1000) % baseCount;
                selection = baseIngredients[rand];
            }
            else
            {
                bool maxMix = false;
                do
                {
                    maxMix = false;
                    int rand = Random.Range(0, 1000) % count;
                    selection = ingredients[rand];
                    // mix_allow is the minimum number of ingredients already chosen before this
                    // one may be added. A value of 2 means it can only fill the third slot.
                    if (selection.mix_allow > resultIngredients.Count)
                        maxMix = true;
                } while ((baseIngredients.Contains(selection) && selection != resultIngredients[0]
                        && selection.ingredientType != TG_Static.Ingredients.milk) || maxMix
                        );
            }
            resultIngredients.Add(selection);
        }

        return resultIngredients;
    }

    public TG_ScriptablePredefinedDrink GeneratePredefinedDrink()
    {
        int predefinedDrinkListCount = _currentPredefinedDrinkDataSo.Count;
        // Takes an index in the same modulo way as GenerateRandomDrink, over the drinks unlocked
        // at Initialize.
        int rand = Random.Range(0, 1000) % predefinedDrinkListCount;
        return _currentPredefinedDrinkDataSo[rand];
    }

    public List<DrinkStatRules> GenerateStatsDrink(int showStats = 0)
    {
        List<TG_ScriptableIngredient> drinkResults = GenerateRandomDrink();
        TG_DrinkManager drinkManager = TG_EndlessModeManager.Instance.drinkManager;
        // Holds four totals in the order spiciness, sourness, sweetness and bitterness. These
        // indices are later cast to DrinkStatRules.StatsType.
        float[] stats = new float[4];
        for (int i = 0; i < drinkResults.Count; i++)
    	{
    		// Each taste array is indexed by the slot the ingredient fills. The second ingredient,
    		// for example, adds its spiciness[1].
    		stats[0] += drinkResults[i].spiciness[i];
    		stats[1] += drinkResults[i].sourness[i];
    		stats[2] += drinkResults[i].sweetness[i];
    		stats[3] += drinkResults[i].bitterness[i];
    	}

        List<int> shuffleStatsIndex = new List<int>() { 0, 1, 2, 3 };
        // The shuffle decides which stats are shown and in what order, because the loop below
        // takes the first statsValue entries.
        ShuffleList<int>(shuffleStatsIndex);

        List<DrinkStatRules> resultStats = new List<DrinkStatRules>();
        // Values 1 to 4 are used as given. Anything else, such as the default 0, becomes a random
        // count from 1 to 4.
        int statsValue = (showStats > 0 && showStats <= 4) ? showStats : Random.Range(0, 1000) % 4 + 1;
        List<int> statsUsed = new List<int>();

        for (int i = 0; i < statsValue; i++)
        {
            int rand = shuffleStatsIndex[i];
            if (statsUsed.Contains(rand))
                continue;
            DrinkStatRules.StatsType statsType = (DrinkStatRules.StatsType)rand;
            DrinkStatRules drinkStatrules = new DrinkStatRules();
            drinkStatrules.statsType = statsType;

            // The rule carries only the tier of the summed value; the raw total is not stored.
            drinkStatrules.valueTier = TG_DrinkManager.GetTier(stats[rand]);
            resultStats.Add(drinkStatrules);
            statsUsed.Add(rand);
        }

        return resultStats;
    }

    public TG_ScriptableCharacterData RandomCharacter()
    {
		TG_ScriptableCharacterData result;
        // With more than one pooled character, it re-rolls until the result differs from the last
        // one shown.
        if (randomCharacterCount > 1)
        {
            do
            {
                // The upper bound is exclusive, so every pool index can be drawn.
                int rand = Random.Range(0, randomCharacterCount);
                result = randomCharacterPool[rand];
            } while (result == previousCharacter);
        }
        else
        {
            result = FreeBrewCharacterData;
        }
        
		// Showing the portrait also records the result as previousCharacter for the next draw.
		CreatePortraitSpineObject(result, 2.1f);
        return result;
    }

	public void CreatePortraitSpineObject(TG_ScriptableCharacterData scriptableCharacterData, float fadeDuration)
	{
		// The portrait object is made once and reused. After ClearCharacter destroys it, Unity's
		// null check makes the next call instantiate a new one.
		if (characterSpawn == null)
		{
			characterSpawn = Instantiate(characterPrefab).GetComponent<TG_CharacterSpineData>();
			characterRectTransform = characterSpawn.GetComponent<RectTransform>();
		}

		characterSpawn.name = scriptableCharacterData.characterName;
		characterSpawn.characterDataSO = scriptableCharacterData;

		// Passing true keeps the world position while reparenting. The following call then places
		// the rect against the stage spawn point.
		characterSpawn.transform.SetParent(objectCharacterSpawnCanvas.transform, true);
		PortraitController.SetRectTransform(characterRectTransform, stageCharacterSpawn);

		characterSpawn.skeletonAnimation.skeletonDataAsset = scriptableCharacterData.skeletonDataCharacter;
		// The skeleton is rebuilt from the new data asset so the skin and animation lookups below
		// use this character's data.
		characterSpawn.skeletonAnimation.Initialize(true);

		characterSpawn.SetSkin(scriptableCharacterData.defaultSkinName);

		PortraitSpineAnimation idleAnimation = new PortraitSpineAnimation();
		// For example, a name key "abc" gives the looping animation "abc-look_front_idle".
		idleAnimation.animationName = scriptableCharacterData.characterNameKey + "-look_front_idle";
		idleAnimation.loop = true;
		List<PortraitSpineAnimation> idleAnimationList = new List<PortraitSpineAnimation>();
		idleAnimationList.Add(idleAnimation);
		characterSpawn.RunAnimation(idleAnimationList, TG_CharacterSpineData.ShowItem.Show, TG_CharacterSpineData.ShowItem.Hide);
		previousCharacter = scriptableCharacterData;
	}

	public void ClearCharacter()
	{
		if (characterSpawn != null)
		{
			// Unity destroys the object at the end of the frame, and clearing previousCharacter
			// lets the next RandomCharacter pick any pooled character.
			Destroy(characterSpawn.gameObject);
			previousCharacter = null;
		}
	}

    /// <summary>
    /// Without an argument this shows the free-brew character; otherwise it shows the given one.
    /// </summary>
    public void SetFreeBrewModeCharacter(TG_ScriptableCharacterData characterData = null)
    {
		if (characterData == null)
			CreatePortraitSpineObject(FreeBrewCharacterData, 2.1f);
		else
			CreatePortraitSpineObject(characterData, 2.1f);
    }

	public void SetCameraPositionToBoneFaceSpine(Camera camera, string position = "MiddleRight")
	{
		if (characterSpawn != null)
		{
			Spine.Bone faceBone = characterSpawn.skeletonAnimation.skeleton.FindBone(TG_CharacterSpineData.CAMERAFACE_BONE);
			Transform cacheTransformSpine = characterSpawn.skeletonAnimation.transform;
			Vector3 cameraPosition;
			if (faceBone != null)
			{
				// The bone's world coordinates are in skeleton space, so TransformPoint converts
				// them into scene space for the camera.
				cameraPosition = cacheTransformSpine.TransformPoint(new Vector3(faceBone.WorldX, faceBone.WorldY, 0f));
			}
			else
			{
				cameraPosition = cacheTransformSpine.position;
				// Without a face bone, the camera is centred horizontally on the skeleton at
				// height 0.
				cameraPosition.y = 0f;
			}
			camera.transform.position = new Vector3(cameraPosition.x, cameraPosition.y, -10f);
		}
		else
		{
			// With no character spawned, this uses the Fungus stage's named position,
			// "MiddleRight" by default, again at height 0.
			Vector3 cameraPosition = Stage.GetActiveStage().GetPosition(position).position;
			cameraPosition.y = 0f;
			camera.transform.position = new Vector3(cameraPosition.x, cameraPosition.y, -10f);
		}
	}

	public void ChangeAnimationCharacter(string animationName, string facing = "front", bool loop = true)
	{
		TG_CharacterSpineData spineData = characterSpawn;
		PortraitSpineAnimation incorrectAnimation = new PortraitSpineAnimation();
		// The name comes from the lowercased object name, which CreatePortraitSpineObject set to
		// the character's name. For example, "idle" with "front" gives "<name>-look_front_idle".
		incorrectAnimation.animationName = characterSpawn.name.ToLower() +"-look_"+facing+"_" + animationName;
		incorrectAnimation.loop = loop;
		List<PortraitSpineAnimation> animationSetIncorrect = new List<PortraitSpineAnimation>();
		animationSetIncorrect.Add(incorrectAnimation);
		spineData.RunAnimation(animationSetIncorrect, TG_CharacterSpineData.ShowItem.Show, TG_CharacterSpineData.ShowItem.Hide);
	}

	public float ChangeAnimationCharacterNGetTimeLength(string animationName, string facing = "front", bool loop = true)
    {
		TG_CharacterSpineData spineData = characterSpawn.GetComponent<TG_CharacterSpineData>();

		string lookId = characterSpawn.name.ToLower() + "-look_" + facing + "_" + animationName;
		Spine.Animation animation = spineData.skeletonAnimation.skeleton.Data.FindAnimation(lookId);
		// If the requested look is missing, it falls back to the front idle animation so the
		// returned duration matches what is played.
		if (animation == null)
		{
			lookId = characterSpawn.name.ToLower() + "-look_front_idle";
			animation = spineData.skeletonAnimation.skeleton.Data.FindAnimation(lookId);
		}

		PortraitSpineAnimation incorrectAnimation = new PortraitSpineAnimation();
		incorrectAnimation.animationName = lookId;
		incorrectAnimation.loop = loop;
		List<PortraitSpineAnimation> animationSet = new List<PortraitSpineAnimation>();
		animationSet.Add(incorrectAnimation);
		spineData.RunAnimation(animationSet, TG_CharacterSpineData.ShowItem.Show, TG_CharacterSpineData.ShowItem.Hide);
		// Returns the length in seconds of the animation that was started, so callers can wait for
		// it.
		return animation.Duration;
	}

	/// <summary>
	/// Takes a full animation name. A call with a string and a bool binds here rather than to the
	/// overload with a facing parameter.
	/// </summary>
	public void ChangeAnimationCharacter(string animationName, bool loop = true)
	{
		TG_CharacterSpineData spineData = characterSpawn;
		PortraitSpineAnimation incorrectAnimation = new PortraitSpineAnimation();
		incorrectAnimation.animationName = animationName;
		incorrectAnimation.loop = loop;
		List<PortraitSpineAnimation> animationSetIncorrect = new List<PortraitSpineAnimation>();
		animationSetIncorrect.Add(incorrectAnimation);
		spineData.RunAnimation(animationSetIncorrect, TG_CharacterSpineData.ShowItem.Show, TG_CharacterSpineData.ShowItem.Hide);
	}

	/// <summary>
	/// Plays the correct or wrong animation stored on the most recently shown character, looping.
	/// </summary>
	public void CharacterResponseDrink(bool resultDrink)
	{
		if (resultDrink)
			ChangeAnimationCharacter(previousCharacter.correctAnimation, true);
		else
			ChangeAnimationCharacter(previousCharacter.wrongAnimation, true);
	}

    /// <summary>
    /// Swaps each position with a random index in the whole list. For example, it turns {0,1,2,3}
    /// into a random order of the same four values.
    /// </summary>
    void ShuffleList<T>(List<T> list)
    {
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            int rand = Random.Range(0, count);
            (list[rand], list[i]) = (list[i], list[rand]);
        }
    }
}
