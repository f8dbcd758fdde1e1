/*
 * Boots to the menu and checks its info and score tabs, the Google Play sign-in button, the
 * leaderboard rows built from scores sent through Game.Report, the paytable layout and the loading
 * icon's turning. Host.Load reloads the menu after GamesPlayed is set, so it starts as it would
 * after a game.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
    /// <summary>
    /// The shown tab's container is active, and that tab has the front sprite and sits in the front
    /// container, while the other tab takes the back sprite and the back container.
    /// </summary>
    private static void AssertTab(Menu menu, bool info)
    {
        Assert.Equal(info, menu.infoContainer.activeSelf);
        Assert.Equal(!info, menu.scoreContainer.activeSelf);
        Assert.Same(info ? menu.frontTabSprite : menu.backTabSprite, menu.infoTab.sprite);
        Assert.Same(info ? menu.backTabSprite : menu.frontTabSprite, menu.scoreTab.sprite);
        Assert.Same(info ? menu.frontTabContainer : menu.backTabContainer, menu.infoTab.transform.parent);
        Assert.Same(info ? menu.backTabContainer : menu.frontTabContainer, menu.scoreTab.transform.parent);
    }

    [Fact]
    public void MenuTabsSwapAndOpenOnScoresAfterTheFirstGame()
    {
        Game.Boot("Ann");
        var menu = Object.FindObjectOfType<Menu>();
        AssertTab(menu, true);
        Assert.False(menu.googlePlayButton.activeSelf);

        Game.Press("ScoreButton");
        AssertTab(menu, false);
        Game.Press("InfoButton");
        AssertTab(menu, true);

        // Once one game has been played, a reloaded menu opens on the score tab.
        Global.GamesPlayed = 1;
        Host.Load("Menu");
        AssertTab(Object.FindObjectOfType<Menu>(), false);
    }

    [Fact]
    public void MenuSignedOutShowsInfoOnlyAndTheGooglePlayButton()
    {
        // A null player name boots signed out: only info shows, the score tab is hidden and the
        // Google Play button is visible.
        Game.Boot(null);
        var menu = Object.FindObjectOfType<Menu>();

        AssertTab(menu, true);
        Assert.False(menu.scoreTab.gameObject.activeSelf);
        Assert.True(menu.googlePlayButton.activeSelf);
    }

    [Fact]
    public void GooglePlaySignInShowsAndOpensTheScoreTab()
    {
        Game.Boot(null);
        var menu = Object.FindObjectOfType<Menu>();

        // Pressing while no player name is set changes nothing. Once a name is set, the press
        // signs in and opens the scores.
        Game.Press("GooglePlayButton");
        AssertTab(menu, true);
        Assert.False(menu.scoreTab.gameObject.activeSelf);
        Assert.True(menu.googlePlayButton.activeSelf);

        PlayGamesPlatform.PlayerName = "Bea";
        Game.Press("GooglePlayButton");
        AssertTab(menu, false);
        Assert.True(menu.scoreTab.gameObject.activeSelf);
        Assert.False(menu.googlePlayButton.activeSelf);
    }

    [Fact]
    public void LeaderboardShowsTopScoresWithNames()
    {
        Game.Boot(null);
        // Ada's later score of 10 does not displace her 99003. Both tables list the top three by
        // score, with the rank right-aligned in five characters.
        Game.Report("Ada", 99003);
        Game.Report("Bob", 99002);
        Game.Report("Ada", 10);
        Game.Report("Cy", 99001);
        Global.GamesPlayed = 1;
        Host.Load("Menu");
        var board = Object.FindObjectOfType<ScoreBoard>();

        foreach (var table in new[] { board.allTimeScores, board.dailyScores })
        {
            var rows = Game.Rows(table);
            Assert.Equal(new[] { "    1 99003 Ada", "    2 99002 Bob", "    3 99001 Cy" }, rows[..3]);
        }
        Assert.False(board.allTimeLoadingIcon.activeSelf);
        Assert.False(board.dailyLoadingIcon.activeSelf);

        // Opening the score tab again leaves the rows as they were.
        var before = Game.Rows(board.allTimeScores);
        Game.Press("ScoreButton");
        Assert.Equal(before, Game.Rows(board.allTimeScores));
    }

    [Fact]
    public void LeaderboardPutsAPlayerBelowTheTenthRowInRowTen()
    {
        Game.Boot(null);
        // Ten players at 95000 to 95009 fill the top ten, so Lou's 50000 ranks lower. The table
        // keeps 10 rows and shows Lou in the last one with his own rank, which is above 10.
        for (var i = 0; i < 10; i++) Game.Report("Rank" + i, 95000 + i);
        Game.Report("Lou", 50000);
        Global.GamesPlayed = 1;
        Host.Load("Menu");

        var rows = Game.Rows(Object.FindObjectOfType<ScoreBoard>().allTimeScores);

        Assert.Equal(10, rows.Length);
        Assert.EndsWith(" 50000 Lou", rows[9]);
        Assert.True(int.Parse(rows[9].Substring(0, 5)) > 10);
    }

    [Fact]
    public void PaytableShowsEachPriceInTwoColumns()
    {
        Game.Boot(null);
        var list = Object.FindObjectOfType<PriceList>();
        var items = list.container.transform.Cast<Transform>().Select(t => t.GetComponent<PriceItem>()).ToArray();

        Assert.Equal(8, items.Length);
        // The positions fit columns of four rows, 120 apart, with the second column at x 500. Item
        // 5 is column 1, row 1, so (500, -120); item 3 is column 0, row 3, so (0, -360). Item 5
        // shows Cherry, Cherry and the sprite named empty, paying 4.
        var wildcard = items[5];
        Assert.Equal(new[] { "Cherry", "Cherry", "empty" }, new[] { wildcard.figure1.sprite.name, wildcard.figure2.sprite.name, wildcard.figure3.sprite.name });
        Assert.Equal("4", wildcard.priceText.text);
        var position = wildcard.GetComponent<RectTransform>().anchoredPosition;
        Assert.Equal((500f, -120f), (position.x, position.y));
        position = items[3].GetComponent<RectTransform>().anchoredPosition;
        Assert.Equal((0f, -360f), (position.x, position.y));
    }

    [Fact]
    public void LoadingIconTurnsEveryFifthFrame()
    {
        Game.Boot("Ann");
        Global.GamesPlayed = 1;
        Host.Load("Menu");
        var icon = Object.FindObjectOfType<ScoreBoard>().allTimeLoadingIcon;
        var rotate = icon.GetComponent<Autorotate>();
        icon.SetActive(true);

        // The icon turns by Autorotate's angle once every five frames: still 0 after four frames,
        // one angle on the fifth, and two on the tenth.
        for (var i = 0; i < 4; i++) Player.Frame();
        Assert.Equal(0, icon.transform.localEulerAngles.z);
        Player.Frame();
        Assert.Equal(rotate.angle, icon.transform.localEulerAngles.z);
        for (var i = 0; i < 5; i++) Player.Frame();
        Assert.Equal(2 * rotate.angle, icon.transform.localEulerAngles.z);
    }
}
