public static partial class SceneTable
{
    static void SplashScene()
    {
        SceneBasics();
    }
}
