/*
 * Packs the command's inspector fields into one PortraitSpineOptions and hands it to the stage
 * that is set, or to the active stage when none is, and that stage runs the show or hide.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    // The game's Fungus command that shows or hides a Spine character on the stage, at a position, with its skin and animations.
    [CommandInfo("Narrative", "Portrait Spine", "Shows or hides a Spine character on the stage.")]
    public class PortraitSpine : Command
    {
        [SerializeField] protected Stage stage;
        [SerializeField] protected CharacterSpine character;
        [SerializeField] protected DisplayType display = DisplayType.Show;
        [SerializeField] protected RectTransform toPosition;
        [SerializeField] protected List<PortraitSpineAnimation> animationList = new List<PortraitSpineAnimation>();
        [SerializeField] protected string skinName;
        [SerializeField] protected bool waitUntilFinished;

        public override void OnEnter()
        {
            var options = new PortraitSpineOptions
            {
                characterSpine = character,
                display = display,
                toPosition = toPosition,
                animationList = animationList,
                skinName = skinName,
            };
            (stage ? stage : Stage.GetActiveStage()).RunPortraitSpineCommand(options, waitUntilFinished ? Continue : (System.Action)null);
            // With waitUntilFinished the stage was given Continue as its callback and the block
            // waits for it; otherwise the stage got null, so the command goes on here at once.
            if (!waitUntilFinished)
            {
                Continue();
            }
        }
    }
}
