/*
 * Drives the slot machine through Game.OpenMachine, Game.Press and direct calls, and checks its
 * texts, button lights and popup. Game.Pin swaps the paytable lines the machine reads so that a
 * spin's result is known, and Game.Restore puts the saved lines back. Tests whose result rests on
 * chance run inside Game.Retry, which opens a fresh machine on each try. Credits start at 15, so
 * one losing spin leaves 14.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

public class MachineTests
{
    [Fact]
    public void SpinTakesACreditAndAWinShowsItsCashThenTheOptions()
    {
        var machine = Game.OpenMachine();
        Assert.Equal("1 CREDIT", machine.infoTitle.text);
        Assert.Equal("1 PLAY", machine.infoCollectText.text);

        // With no lines given, every line becomes 9,9,9, which never matches, so this spin loses
        // and costs one credit: 15 becomes 14.
        var saved = Game.Pin();
        Game.Press("Play");
        Assert.Equal(14, Game.Number(machine.creditsText));
        Assert.Equal("1 CREDIT", machine.infoTitle.text);

        // The returned copy is dropped because saved already holds the real lines. A line of -1s
        // wins whatever the reels show.
        Game.Pin(new[] { -1, -1, -1, 1 });
        machine.Play();
        // Frames are stepped one at a time so that the win banner and its cash of 4 are caught
        // before settling moves on to the options.
        Game.FramesUntil(() => machine.infoTitle.text == "YOU WIN");
        Assert.Equal("4", machine.infoCollectText.text);
        Host.Settle();
        Game.Restore(saved);
        Assert.Equal("LOSE  COLLECT  WIN", machine.infoTitle.text);
        // Category 1 offers lose 1, collect 4 and win 6. Credits are 15 less two spins, which is
        // 13, because nothing has been collected yet.
        Assert.Equal((1, 4, 6), (Game.Number(machine.infoLoseText), Game.Number(machine.infoCollectText), Game.Number(machine.infoWinText)));
        Assert.Equal(13, Game.Number(machine.creditsText));
    }

    [Fact]
    public void PaytableFirstMatchWinsOverAWildcardLineAfterIt()
    {
        var machine = Game.OpenMachine();

        Assert.Equal(1, machine.GetPrice(0, 0, 0).index);
        Assert.Equal(0, machine.GetPrice(0, 1, 1).index);
        Assert.Null(machine.GetPrice(1, 2, 3));
    }

    [Fact]
    public void JackpotPaysAtOnce()
    {
        var machine = Game.OpenMachine();
        Game.Pin(new[] { -1, -1, -1, 5 });

        machine.Play();
        Game.FramesUntil(() => machine.infoTitle.text == "JACKPOT");
        Assert.Equal("50", machine.infoCollectText.text);
        Host.Settle();

        // 15 less the spin plus the 50 jackpot gives 64, the score takes the 50, and no options
        // are offered.
        Assert.Equal(64, Game.Number(machine.creditsText));
        Assert.Equal(50, Game.Number(machine.scoreText));
        Assert.Equal("1 CREDIT", machine.infoTitle.text);
    }

    [Fact]
    public void PlayDoesNothingWithoutCreditsOrWhileTheReelsTurn()
    {
        // startingCash is set before Start, so with no credits Play neither starts the reels nor
        // takes a credit.
        var machine = Game.OpenMachine(m => m.startingCash = 0);
        Game.Press("Play");
        Assert.False(machine.CylindersRunning());
        Assert.Equal(0, Game.Number(machine.creditsText));

        machine = Game.OpenMachine();
        Game.Pin();
        machine.Play();
        // The second Play comes while the reels are turning and is ignored, so only one credit is
        // taken: 15 becomes 14.
        machine.Play();
        Host.Settle();
        Assert.Equal(14, Game.Number(machine.creditsText));
    }

    [Fact]
    public void ReelIgnoresATurnWhileTurningAndStopsWhereSimulateRotationSays()
    {
        var machine = Game.OpenMachine();
        var reel = machine.cylinder1;
        // The stop that a 13-step turn should give is taken first. The Rotate(5) after it starts
        // while the reel is turning and must change nothing.
        var expected = reel.SimulateRotation(13);

        reel.Rotate(13);
        reel.Rotate(5);
        Host.Settle();

        Assert.Equal(expected, reel.GetFigure());
        Assert.InRange(reel.Position, 0, 9);
        Assert.Equal(reel.Position, Mathf.Round(reel.Position));

        var seen = new List<int>();
        Cylinder.StoppedHandler again = null;
        // The handler unsubscribes itself and then turns the reel one more step from inside
        // Stopped, so it runs only once. The first stop is 2 steps on and the final stop is 3
        // steps on.
        again = r =>
        {
            seen.Add(r.GetFigure());
            r.Stopped -= again;
            r.Rotate(1);
        };
        reel.Stopped += again;
        var stops = new[] { reel.SimulateRotation(2), reel.SimulateRotation(3) };
        reel.Rotate(2);
        Host.Settle();
        Assert.Equal(stops, new[] { seen[0], reel.GetFigure() });
    }

    /// <summary>
    /// Needs a losing paytable pinned first. Spins up to 12 times until hold 1's light leaves its
    /// off colour, which is taken to mean holds are being offered.
    /// </summary>
    private static bool HoldGranted(Machine machine)
    {
        for (var i = 0; i < 12; i++)
        {
            Game.Press("Play");
            if (!machine.hold1.lightImage.color.Equals(machine.hold1.offColor)) return true;
        }
        return false;
    }

    [Fact]
    public void HoldKeepsTheHeldReelOnTheNextSpin()
    {
        var machine = Game.OpenMachine();
        Game.Press("HoldButton 1");
        Assert.Equal(machine.hold1.offColor, machine.hold1.lightImage.color);
        Game.Pin();
        Assert.True(HoldGranted(machine));

        Game.Press("HoldButton 1");
        Assert.Equal(machine.hold1.onColor, machine.hold1.lightImage.color);
        var figure = machine.cylinder1.GetFigure();
        machine.Play();
        // One frame after Play the held reel has not started, and after settling it still shows
        // the same figure.
        Player.Frame();
        Assert.False(machine.cylinder1.Moving);
        Host.Settle();
        Assert.Equal(figure, machine.cylinder1.GetFigure());
    }

    [Fact]
    public void AtMostTwoReelsAreHeld()
    {
        var machine = Game.OpenMachine();
        Game.Pin();
        Assert.True(HoldGranted(machine));

        // With reels 1 and 2 held, a third hold is refused. Releasing reel 1 frees a place for
        // reel 3.
        Game.Press("HoldButton 1");
        Game.Press("HoldButton 2");
        Game.Press("HoldButton 3");
        Assert.NotEqual(machine.hold3.onColor, machine.hold3.lightImage.color);

        Game.Press("HoldButton 1");
        Game.Press("HoldButton 3");
        Assert.Equal(machine.hold3.onColor, machine.hold3.lightImage.color);
        Assert.NotEqual(machine.hold1.onColor, machine.hold1.lightImage.color);
    }

    [Fact]
    public void CollectPaysTheCashIntoCreditsAndScore()
    {
        var machine = Game.OpenMachine();
        Game.Spin(2);

        // Category 2's cash of 6 is paid: 14 + 6 = 20 credits, and a score of 6.
        Game.Press("CollectButton");

        Assert.Equal(20, Game.Number(machine.creditsText));
        Assert.Equal(6, Game.Number(machine.scoreText));
        Assert.Equal("1 CREDIT", machine.infoTitle.text);
    }

    [Fact]
    public void GambleWonRaisesTheCategory()
    {
        Game.Retry(() =>
        {
            var machine = Game.OpenMachine();
            Game.Spin(1);
            Game.Press("GambleButton");
            // A lost gamble returns false so that Retry tries again. A won gamble offers category
            // 2's options, with collect at 6.
            if (machine.infoTitle.text != "LOSE  COLLECT  WIN") return false;
            Assert.Equal(6, Game.Number(machine.infoCollectText));
            return true;
        });
    }

    [Fact]
    public void CashGambleLostFromCategoryOnePaysMinPrice()
    {
        Game.Retry(() =>
        {
            var machine = Game.OpenMachine(m => m.minPrice = 3);
            Game.Spin(1);
            // minPrice 3 is the lose option in category 1, and losing the gamble pays it: 14 + 3 =
            // 17 credits and a score of 3.
            Assert.Equal(3, Game.Number(machine.infoLoseText));
            Game.Press("GambleButton");
            if (machine.infoTitle.text == "LOSE  COLLECT  WIN") return false;
            Assert.Equal(17, Game.Number(machine.creditsText));
            Assert.Equal(3, Game.Number(machine.scoreText));
            return true;
        });
    }

    [Fact]
    public void NudgeOrTrickGambleLostIntoACategoryWithNonePaysMinPrice()
    {
        foreach (var pick in new[] { "CashNudgeButton", "LuckyPullButton" })
        {
            Game.Retry(() =>
            {
                var machine = Game.OpenMachine(m => m.minPrice = 3);
                Game.Spin(1);
                Game.Press(pick);
                // Either pick turns the lose option into minPrice as credits, shown as "3 CR".
                // Losing the gamble then ends the round at 14 + 3 = 17.
                Assert.Equal("3 CR", machine.infoLoseText.text);
                Game.Press("GambleButton");
                if (machine.infoTitle.text == "LOSE  COLLECT  WIN") return false;
                Assert.Equal("1 CREDIT", machine.infoTitle.text);
                Assert.Equal(17, Game.Number(machine.creditsText));
                return true;
            });
        }
    }

    [Fact]
    public void GameOverReportsTheScoreThenTheMenuShowsIt()
    {
        PlayerPrefs.DeleteAll();
        var machine = Game.OpenMachine(m => m.startingCash = 1);
        // With a single credit, the category 0 win uses the last credit and collecting pays its 2.
        // Two losing spins then use both credits up and end the game with a score of 2.
        Game.Spin(0);
        Game.Press("CollectButton");
        var saved = Game.Pin();
        Game.Press("Play");
        Game.Press("Play");
        Game.Restore(saved);

        Assert.True(machine.infoPopup.gameObject.activeSelf);
        Assert.Equal("Your score is: 2", machine.infoPopup.infoPopupText.text);
        Game.Press("OkButton");

        var board = Object.FindObjectOfType<ScoreBoard>();
        Assert.Contains(Game.Rows(board.allTimeScores), row => row.EndsWith("     2 Ann"));
    }

    [Fact]
    public void HelpShowsTheHintAndCloseAsksFirst()
    {
        var machine = Game.OpenMachine();
        var popup = machine.infoPopup;

        Game.Press("HelpButton");
        Assert.Equal("Tap on SPIN! button", popup.infoPopupText.text);
        Assert.True(popup.okButton.activeSelf);
        Assert.False(popup.cancelButton.activeSelf);
        Game.Press("OkButton");
        Assert.False(popup.gameObject.activeSelf);

        Game.Press("CloseButton");
        Assert.Equal("Are you sure?", popup.infoPopupText.text);
        Assert.True(popup.cancelButton.activeSelf);
        Game.Press("CancelButton");
        Assert.False(popup.gameObject.activeSelf);
        Assert.NotNull(Object.FindObjectOfType<Machine>());

        Game.Press("CloseButton");
        Game.Press("OkButton");
        Assert.Null(Object.FindObjectOfType<Machine>());
        Assert.NotNull(Object.FindObjectOfType<Menu>());
    }

    [Fact]
    public void PopupHidesBeforeItCallsBack()
    {
        var popup = Game.OpenMachine().infoPopup;

        // The OK callback opens a second popup, which stays shown only if OkButton hides the first
        // popup before calling back.
        popup.ShowPopup("first", () => popup.ShowPopup("second", null, () => { }), null);
        popup.OkButton();

        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("second", popup.infoPopupText.text);
    }

    [Fact]
    public void AdFromTheThirdStartSendsBackToTheMenuUnlessFinished()
    {
        Game.OpenMachine(m => Advertisement.isInitialized = false);
        Assert.NotNull(Object.FindObjectOfType<Machine>());

        // Setting GamesPlayed to 2 makes this load the third start, where an ad is due. With ads
        // not initialised it goes back to the menu; once they are initialised, the machine stays.
        Global.GamesPlayed = 2;
        Host.Load("Main");
        Assert.Null(Object.FindObjectOfType<Machine>());
        Assert.NotNull(Object.FindObjectOfType<Menu>());

        Advertisement.isInitialized = true;
        Host.Load("Main");
        Assert.NotNull(Object.FindObjectOfType<Machine>());
    }

    /// <summary>
    /// Gathers each colour the light shows over a span of wall-clock time, running one frame about
    /// every 2 ms, so a light that changes over time is seen in each of its states.
    /// </summary>
    private static HashSet<Color> Colours(MachineButton button, int milliseconds)
    {
        var colours = new HashSet<Color>();
        for (var clock = Stopwatch.StartNew(); clock.ElapsedMilliseconds < milliseconds;)
        {
            Player.Frame();
            colours.Add(button.lightImage.color);
            Thread.Sleep(2);
        }
        return colours;
    }

    [Fact]
    public void ButtonLightsShowTheirStates()
    {
        var machine = Game.OpenMachine();
        var play = machine.play;

        // While idle, advance1 stays off and Play alternates between blinkColor and a 0.6 grey.
        // Play is on while the reels turn, and after a jackpot it strobes between stroboColor and
        // off.
        Assert.True(Colours(machine.advance1, 60).SetEquals(new[] { machine.advance1.offColor }));
        Assert.True(Colours(play, 300).SetEquals(new[] { play.blinkColor, new Color(0.6f, 0.6f, 0.6f) }));

        Game.Pin(new[] { -1, -1, -1, 5 });
        machine.Play();
        Player.Frame();
        Assert.Equal(play.onColor, play.lightImage.color);
        Game.FramesUntil(() => machine.infoTitle.text == "JACKPOT");
        Assert.True(Colours(play, 200).SetEquals(new[] { play.stroboColor, play.offColor }));
    }
}
