public static partial class SceneTable
{
    static void OpeningCutScene()
    {
        SceneBasics();
    }
}
