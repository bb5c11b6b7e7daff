public static partial class SceneTable
{
    static void EndlessModeScene()
    {
        SceneBasics();
    }
}
