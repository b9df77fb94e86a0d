using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenTests : HostTest
{
    [Fact]
    public void LandingScreenLogsNoMicrophoneAndLoadsLoadingScene()
    {
        new GameObject("StartScreen").AddComponent<StartScreen>();

        var log = Log(() => Frames(1));

        Assert.Contains("No Microphone", log);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
    }
}
