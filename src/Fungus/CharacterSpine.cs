/*
 * Extends the Fungus Character with what the Spine stage needs: a dialogue id matched without
 * regard to case, the data asset its Spine object is built from, and a PortraitSpineState that
 * Stage updates when it shows or hides the character. PortraitSpineOptions carries one show or
 * hide request to Stage.RunPortraitSpineCommand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    // The game's Fungus character drawn by Spine: its dialogue name id, its name before the player knows it, and its state on stage.
    public class CharacterSpine : Character
    {
        public string dialogueNameId;
        public string unknownName;
        public TG_ScriptableCharacterData characterData;
        protected PortraitSpineState spineState = new PortraitSpineState();

        public string DialogueNameId => dialogueNameId;
        public string UnknownName { get => unknownName; set => unknownName = value; }
        public PortraitSpineState SpineState => spineState;

        public static CharacterSpine GetCharacterSpineByName(string characterName)
        {
            // Searches every CharacterSpine in the loaded scenes, inactive ones included, and
            // returns the first one found whose id matches.
            foreach (var characterSpine in FindObjectsOfType<CharacterSpine>(true))
            {
                if (string.Equals(characterSpine.DialogueNameId, characterName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return characterSpine;
                }
            }

            return null;
        }
    }

    public class PortraitSpineState
    {
        public bool onScreen;
        public RectTransform position;
        public List<PortraitSpineAnimation> animationList = new List<PortraitSpineAnimation>();
        /// <summary>
        /// Built by Stage on the character's first show and reused on later shows.
        /// </summary>
        public TG_CharacterSpineData characterSpineGameObject;
    }

    public class PortraitSpineOptions
    {
        public CharacterSpine characterSpine;
        public DisplayType display;
        public RectTransform toPosition;
        public List<PortraitSpineAnimation> animationList = new List<PortraitSpineAnimation>();
        public TG_CharacterSpineData.ShowItem showPhone;
        public TG_CharacterSpineData.ShowItem showDrink;
        public string skinName;
        public float fadeDuration = 0.5f;
        /// <summary>
        /// When true, Stage replaces fadeDuration with its own value.
        /// </summary>
        public bool useDefaultSettings;

        public PortraitSpineOptions(bool useDefaultSettings = true)
        {
            this.useDefaultSettings = useDefaultSettings;
        }
    }
}
