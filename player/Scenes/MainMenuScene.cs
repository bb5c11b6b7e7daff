public static partial class SceneTable
{
    static void MainMenuScene()
    {
        SceneBasics();
    }
}
