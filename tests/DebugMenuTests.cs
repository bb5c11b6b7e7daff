using UnityEngine;
using Xunit;

/// <summary>The debug menu: the start-up (TG_Initialize.InitDebugMode) destroys it in every build, so the player never opens it.</summary>
public class DebugMenuTests
{
    [Fact]
    public void TheStartUpDestroysTheDebugMenu()
    {
        using var run = new GameRun();
        Assert.NotNull(Object.FindFirstObjectByType<TG_DebugMode>());
        run.Input("wait 1");
        Assert.Null(Object.FindFirstObjectByType<TG_DebugMode>());
        Assert.Null(TG_DebugMode.Instance);
    }
}
