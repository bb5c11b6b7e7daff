public static partial class SceneTable
{
    static void DailyCutScene()
    {
        SceneBasics();
    }
}
