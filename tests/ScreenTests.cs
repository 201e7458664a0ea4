/*
 * Checks the splash screen, the version check, the update screen and the timing of screen
 * elements. Versions are fetched over the local proxy from Serve, and a null body sends the
 * request to a closed port. RunUntil runs real-time frames until the check ends.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : Scene
{
    [Theory]
    [InlineData(null, "Automatch Screen")]
    [InlineData(KeyCode.P, "Network Menu")]
    [InlineData(KeyCode.Escape, null)]
    public void SplashStartsAndAnswersInput(KeyCode? key, string level)
    {
        Load("Splash Screen");
        // A server is started so the result shows what becomes of it: it stays up when a level is
        // chosen and is gone after Escape quits.
        Network.InitializeServer(0, 25004, false);
        Player.Frame();
        Player.Frame();
        Assert.True(System.Guid.TryParse(Mixpanel.DistinctID, out _));
        Assert.True(Logged("Mixpanel event game_loaded for " + Mixpanel.DistinctID));
        Assert.Equal("1 Texture splash background at (x:0, y:0, width:800, height:600) RGBA(1, 1, 1, 1)", Player.Drawn[0]);
        Assert.Equal("4 Texture title 1 at (x:243.75, y:156.25, width:312.5, height:78.125) RGBA(1, 1, 1, 0.08)", Player.Drawn[3]);
        if (key == null)
        {
            Player.Click();
        }
        else
        {
            Player.Press(key.Value);
        }
        Player.Frame();
        Assert.Equal(level ?? "Splash Screen", Application.loadedLevelName);
        Assert.Equal(level == null, Player.HasQuit);
        Assert.Equal(level != null, Network.isServer);
    }

    [Theory]
    [InlineData("1.3\nhttps://x.example/get", "Version Update Screen", "https://x.example/get", "")]
    [InlineData("1.3\nfile:///x", "Version Update Screen", "old", "Ignoring download link")]
    [InlineData("1.2\nhttps://x.example/get", "Splash Screen", "old", "Version check passed.")]
    [InlineData("1.2\r\nhttps://x.example", "Splash Screen", "old", "passed")]
    [InlineData("1.3", "Splash Screen", "old", "Expected at least 2 lines")]
    [InlineData(null, "Splash Screen", "old", "Failed fetching")]
    public void VersionCheck(string versionFile, string level, string link, string logged)
    {
        // Known starting values show whether the check replaced them: version and link change only
        // when a newer version moves to the update screen, and a file link is kept out.
        VersionUpdateScreen.ServerVersion = "1.0";
        VersionUpdateScreen.DownloadLink = "old";
        Serve(versionFile);
        Load("Splash Screen");
        RunUntil(() => Application.loadedLevelName != "Splash Screen" || Logged("Warning:") || Logged("passed"));
        Player.Frame();
        Assert.Equal(level, Application.loadedLevelName);
        Assert.Equal(link, VersionUpdateScreen.DownloadLink);
        Assert.Equal(level == "Splash Screen" ? "1.0" : "1.3", VersionUpdateScreen.ServerVersion);
        // An empty expected text matches any line, so the first case checks only the level and
        // link.
        Assert.True(Logged(logged));
    }

    [Theory]
    [InlineData("Download", true)]
    [InlineData("Quit", false)]
    [InlineData(null, false)]
    public void VersionUpdateScreenQuits(string button, bool opens)
    {
        VersionUpdateScreen.ServerVersion = "1.3";
        Load("Version Update Screen");
        Player.Frame();
        Assert.Equal("2 Box area at (x:300, y:200, width:200, height:200)", Player.Drawn[1]);
        Assert.Equal("3 Label \"Version 1.3 is out. Please download it.\"", Player.Drawn[2]);
        Assert.False(Player.HasQuit);
        if (button == null)
        {
            Player.Press(KeyCode.Escape);
            Player.Frame();
        }
        else
        {
            // Matching the start of the button's drawn line clicks it; only Download opens the
            // link, and every path quits.
            Click("Button \"" + button);
        }
        Assert.True(Player.HasQuit);
        Assert.Equal(opens, Logged("Opening URL " + VersionUpdateScreen.DownloadLink));
    }

    [Fact]
    public void ElementsFadeInHoldFadeOutThenChain()
    {
        Load("Splash Screen");
        string title = "", next = "";
        for (int i = 0; i < 10; i++)
        {
            Player.Frame(0.3f);
            // Each 0.3 s frame moves alpha by 0.6: the title fades in by 0.6 s, holds, fades out
            // between 1.8 s and 2.4 s, and the next element fades in from 2.4 s.
            title += " " + Alpha(Player.Drawn[3]);
            next += " " + Alpha(Player.Drawn[1]);
        }
        Assert.Equal(" 0.6 1 1 1 1 1 0.4 0 0 0", title);
        Assert.Equal(" 0 0 0 0 0 0 0 0 0.6 1", next);
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 1)]
    public void ElementStepsFrames(bool loop, int lastFrame)
    {
        Load("Splash Screen");
        ScreenElement element = (ScreenElement)Object.FindObjectsOfType(typeof(ScreenElement))[0];
        // Each 0.3 s frame steps one frame; on the second step a looping element wraps to 0 while
        // a non-looping one holds at 1.
        element.IsLoop = loop;
        Player.Frame(0.3f);
        Assert.Equal(1, element.CurrentFrame);
        Player.Frame(0.3f);
        Assert.Equal(lastFrame, element.CurrentFrame);
    }

    /// <summary>
    /// Reads the last number of a drawn line, so "RGBA(1, 1, 1, 0.6)" gives 0.6, rounded to two
    /// places so float error does not upset the comparison.
    /// </summary>
    private static double Alpha(string drawn) => System.Math.Round(double.Parse(drawn.Substring(drawn.LastIndexOf(' ') + 1).TrimEnd(')')), 2);
}
