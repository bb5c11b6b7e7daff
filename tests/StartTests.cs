using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneLoadsAndFramesRun()
    {
        using var run = new GameRun();
        run.Input("wait 0.5");
        Assert.Equal("InitScene", SceneManager.GetActiveScene().name);
        Assert.Equal(30, Time.frameCount);
    }
}
