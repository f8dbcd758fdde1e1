/*
 * Tests start the game through Game.Boot or Game.Open, press buttons, then check the camera,
 * sign-in, ads, configuration object, Menu and games-played counter.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

public class StartUpTests
{
    [Fact]
    public void StartUpFitsTheCameraSignsInAndLoadsTheMenu()
    {
        Game.Boot("Ann", 1080, 2400);

        // With 1080x2400 this is 2400*75/(1080*16/9f) = 180000/1920 = 93.75, a taller view than
        // the base 75.
        Assert.Equal(2400 * 75 / (1080 * 16 / 9f), Object.FindObjectOfType<Camera>().orthographicSize);
        Assert.True(Advertisement.isInitialized);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("FruitMachineRoot", Game.Configuration.gameObject.name);
        Assert.NotNull(Object.FindObjectOfType<Menu>());
    }

    [Fact]
    public void StartUpSignedOutOnAWideScreenKeepsTheCameraAndStillLoadsTheMenu()
    {
        Game.Boot(null, 1080, 1920);

        // 1080x1920 is exactly 16:9, so the same formula gives 1920*75/1920 = 75.
        Assert.Equal(75, Object.FindObjectOfType<Camera>().orthographicSize);
        Assert.False(Social.localUser.authenticated);
        Assert.NotNull(Game.Configuration);
        Assert.NotNull(Object.FindObjectOfType<Menu>());
    }

    [Fact]
    public void GamesPlayedIsZeroUntilTheFirstMachineStart()
    {
        Game.Boot("Ann");
        Assert.Equal(0, Global.GamesPlayed);

        // Pressing PlayButton should raise both the in-memory count and the gamesPlayed pref from
        // 0 to 1.
        Game.Press("PlayButton");

        Assert.Equal(1, Global.GamesPlayed);
        Assert.Equal(1, PlayerPrefs.GetInt("gamesPlayed"));
    }

    [Fact]
    public void MainWithoutMachineConfigurationLeavesTheMachineIdle()
    {
        // Saved prefs are cleared first so no stored values carry into this test.
        PlayerPrefs.DeleteAll();
        Game.Open("Main");
        var machine = Object.FindObjectOfType<Machine>();

        Game.Press("Play");

        Assert.Equal(1, Global.GamesPlayed);
        Assert.Null(machine.creditsText.text);
        Assert.False(machine.cylinder1.Moving);
    }
}
