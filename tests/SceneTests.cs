using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void FpsOverlayShowsFrameTimeAndRate()
    {
        Do("load SecurePlayerPrefsDemo", "run 2");
        Assert.Contains("GUI: 20.0 ms (50 fps)", Screen);
    }
}
