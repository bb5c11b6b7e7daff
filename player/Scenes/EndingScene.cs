public static partial class SceneTable
{
    static void EndingScene()
    {
        SceneBasics();
    }
}
