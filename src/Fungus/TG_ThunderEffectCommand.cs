/*
 * Fungus command that triggers the light manager's flash effect and then continues.
 */
using Fungus;

[CommandInfo("Custom", "Thunder Flash Effect", "Thunder Flash Effect")]
public class TG_ThunderEffectCommand : Command
{
    public override void OnEnter()
    {
        TG_GenericSingelton<TG_LightManager>.Instance.PlayFlashEffect();
        Continue();
    }
}
