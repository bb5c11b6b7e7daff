public static partial class SceneTable
{
    static void InGameScene()
    {
        SceneBasics();
    }
}
