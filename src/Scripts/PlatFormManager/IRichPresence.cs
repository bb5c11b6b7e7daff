/// <summary>
/// What a platform shows of the player's activity to their friends.
/// </summary>
public interface IRichPresence
{
    void ClearRichPresence();

    void UpdateRichPresence();

    void SetRichPresence(string text);
}
