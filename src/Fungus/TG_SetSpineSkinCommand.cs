/*
 * Fungus command that sets the named skin on a character's spine object, skips the change when the
 * character or its spine object is missing, then continues.
 */
using Fungus;

[CommandInfo("Custom/Characters", "Set Character Spine Skin",
"Set Character Spine Skin")]
public class TG_SetSpineSkinCommand : Command
{
    public CharacterSpine characterSpine;
    public string skinName;

    public override void OnEnter()
    {
        if (characterSpine)
        {
            var spineData = characterSpine.SpineState?.characterSpineGameObject;
            if (spineData)
            {
                spineData.SetSkin(skinName);
            }
        }

        Continue();
    }

    public override string GetSummary()
    {
        // With no character, the null name concatenates as empty, so the summary starts with a
        // space.
        return characterSpine?.name + " " + skinName;
    }
}
