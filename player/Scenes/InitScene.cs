public static partial class SceneTable
{
    static void InitScene()
    {
        SceneBasics();
    }
}
