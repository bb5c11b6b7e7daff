/// <summary>
/// What a chapter's quick save allows, as TG_SaveLoadManager.ValidateQuickSaveData finds it.
/// </summary>
public enum QuickSaveDataStatus
{
    NULL,
    VALID,
    GAME_CLEARED,
    JUMP_TO_DAY_START,
    JUMP_TO_FARTHEST_REACHED_DAY
}
