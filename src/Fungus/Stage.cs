/*
 * Keeps a static list of enabled stages, the first of which is the active one, and tracks which
 * Spine characters are on this stage. RunPortraitSpineCommand shows or hides a character. Showing
 * builds its Spine object under the stage on first use, moves it to the requested position,
 * applies the skin and animations and records all of this in the character's SpineState. Hiding
 * deactivates the object and marks it off screen. Either way, onComplete runs after the fade time,
 * or at once when there is none or the stage is inactive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Fungus
{
    // The game's Fungus stage: its named positions, the characters on it, and the Spine characters it shows and hides.
    public class Stage : PortraitController
    {
        [SerializeField] protected float fadeDuration = 0.5f;
        [SerializeField] protected List<RectTransform> positions = new List<RectTransform>();
        protected List<Character> charactersOnStage = new List<Character>();
        protected List<CharacterSpine> charactersSpineOnStage = new List<CharacterSpine>();
        /// <summary>
        /// Shared by every stage and ordered by when each was enabled.
        /// </summary>
        protected static List<Stage> activeStages = new List<Stage>();

        public static List<Stage> ActiveStages
        {
            get
            {
                // Destroyed stages compare equal to null in Unity, so they are pruned on every
                // read.
                activeStages.RemoveAll(stage => stage == null);
                return activeStages;
            }
        }

        public virtual List<RectTransform> Positions => positions;
        public virtual List<Character> CharactersOnStage => charactersOnStage;
        public virtual List<CharacterSpine> CharactersSpineOnStage => charactersSpineOnStage;

        protected virtual void OnEnable()
        {
            if (!activeStages.Contains(this))
            {
                activeStages.Add(this);
            }
        }

        protected virtual void OnDisable()
        {
            activeStages.Remove(this);
        }

        public static Stage GetActiveStage()
        {
            // The earliest-enabled stage that is still enabled; null when there is none.
            return ActiveStages.Count > 0 ? activeStages[0] : null;
        }

        public RectTransform GetPosition(string positionString)
        {
            var index = GetIndexPosition(positionString);
            return index < 0 ? null : positions[index];
        }

        public int GetIndexPosition(string positionString)
        {
            // Matches the position's object name without regard to case; -1 for an empty name or
            // no match, which GetPosition turns into null.
            return string.IsNullOrEmpty(positionString) ? -1 : positions.FindIndex(p => string.Compare(p.name, positionString, true) == 0);
        }

        /// <summary>The position of the character now on stage, or null when it is not on stage.</summary>
        public string GetPositionCharacterByCharacterName(string characterName)
        {
            foreach (var characterSpine in charactersSpineOnStage)
            {
                if (characterSpine.SpineState.onScreen && characterSpine.SpineState.position != null &&
                    string.Equals(characterSpine.DialogueNameId, characterName, StringComparison.OrdinalIgnoreCase))
                {
                    return characterSpine.SpineState.position.name;
                }
            }

            return null;
        }

        /// <summary>The position the character last stood at, on stage or not.</summary>
        public string GetPositionNameFromCharacterName(string characterName)
        {
            // Looks the character up across the scene, not only on this stage, so a hidden
            // character still answers with the position it last stood at.
            var position = CharacterSpine.GetCharacterSpineByName(characterName)?.SpineState.position;
            return position != null ? position.name : null;
        }

        /// <summary>Shows the character's Spine object at the position with its skin and animations, or hides it; onComplete after the fade.</summary>
        public virtual void RunPortraitSpineCommand(PortraitSpineOptions options, Action onComplete)
        {
            if (options.useDefaultSettings)
            {
                // The stage's value is written into the options object itself and stays there
                // after the call.
                options.fadeDuration = fadeDuration;
            }

            var characterSpine = options.characterSpine;
            var state = characterSpine.SpineState;
            if (options.display == DisplayType.Show)
            {
                if (state.characterSpineGameObject == null)
                {
                    // Built once, on the first show, and kept in the character's state for later
                    // shows.
                    state.characterSpineGameObject = CreateSpineObject(characterSpine.characterData);
                }

                var spine = state.characterSpineGameObject;
                spine.gameObject.SetActive(true);
                // With no target position, the object stays where it was and state.position keeps
                // its last value.
                if (options.toPosition != null)
                {
                    SetRectTransform((RectTransform)spine.transform, options.toPosition);
                    state.position = options.toPosition;
                }

                spine.SetSkin(options.skinName);
                spine.RunAnimation(options.animationList, options.showPhone, options.showDrink);
                // A copy, so later changes to the options' list do not alter the recorded state.
                state.animationList = new List<PortraitSpineAnimation>(options.animationList);
                state.onScreen = true;
                // Guarded so that a character shown twice is listed once.
                if (!charactersSpineOnStage.Contains(characterSpine))
                {
                    charactersSpineOnStage.Add(characterSpine);
                }
            }
            else if (options.display == DisplayType.Hide)
            {
                if (state.characterSpineGameObject != null)
                {
                    state.characterSpineGameObject.gameObject.SetActive(false);
                }

                state.onScreen = false;
                // The object and the recorded position are kept, so the next show reuses them.
                charactersSpineOnStage.Remove(characterSpine);
            }

            // onComplete is only delayed by the fade time here. Coroutines need an active stage,
            // so an inactive stage, or a fade of 0 or less, calls onComplete at once.
            if (options.fadeDuration > 0 && isActiveAndEnabled)
            {
                StartCoroutine(CompleteAfter(options.fadeDuration, onComplete));
            }
            else
            {
                onComplete?.Invoke();
            }
        }

        TG_CharacterSpineData CreateSpineObject(TG_ScriptableCharacterData characterData)
        {
            // Made with the three components it needs and parented without keeping its world
            // position, so it takes the stage's space.
            var go = new GameObject(characterData.characterName, typeof(RectTransform), typeof(SkeletonAnimation), typeof(TG_CharacterSpineData));
            go.transform.SetParent(transform, false);
            var spine = go.GetComponent<TG_CharacterSpineData>();
            spine.characterDataSO = characterData;
            spine.skeletonAnimation.skeletonDataAsset = characterData.skeletonDataCharacter;
            // The skeleton is built from the asset just set, and the default skin is applied
            // before any show sets another.
            spine.skeletonAnimation.Initialize(true);
            spine.SetSkin(characterData.defaultSkinName);
            return spine;
        }

        IEnumerator CompleteAfter(float seconds, Action onComplete)
        {
            yield return new WaitForSeconds(seconds);
            onComplete?.Invoke();
        }
    }
}
