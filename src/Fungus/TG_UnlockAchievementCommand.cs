/*
 * Fungus command that unlocks the assigned achievement through the achievement manager, skips the
 * unlock when none is set, and continues. The summary shows the achievement id.
 */
using Fungus;
using UnityEngine;

[CommandInfo("UnlockAchievementCommand", "Unlock Achievement", "Unlock Achievement by Custom Command")]
public class TG_UnlockAchievementCommand : Command {
    public TG_AchievementData achievementData;
    public override void OnEnter() {
        if (achievementData) {
            TG_AchievementManager.UnlockAchievement(achievementData);
        }

        Continue();
    }

    public override string GetSummary() {
        if (!achievementData) {
            return "";
        }

        return achievementData.achievementId;
    }
    public override Color GetButtonColor() {
        return new Color32(200, 178, 97, 255);
    }
}
