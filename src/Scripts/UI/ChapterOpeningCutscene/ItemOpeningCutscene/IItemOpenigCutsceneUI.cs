/// <summary>
/// One picture of the chapter's opening cutscene, shown and hidden in turn.
/// </summary>
public interface IItemOpenigCutsceneUI
{
    void Show();

    void Hide();
}
