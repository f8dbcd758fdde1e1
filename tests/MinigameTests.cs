/*
 * Checks the nudge and trick minigames that a won spin can lead to. After predicts the figures a
 * nudge leaves, and LosingMove picks the first move whose figures match no paytable line.
 * StartNudges reaches three nudges by winning category 1 with minPrice 3, taking the cash nudge
 * and collecting it.
 */
using System.Linq;
using Xunit;

public class MinigameTests
{
    private static readonly string[] moves = { "AdvanceButton 1", "AdvanceButton 2", "AdvanceButton 3", "BackButton 1", "BackButton 2", "BackButton 3" };

    /// <summary>
    /// The figures that a nudge would leave on the three reels.
    /// </summary>
    private static int[] After(Machine machine, string move)
    {
        var reels = new[] { machine.cylinder1, machine.cylinder2, machine.cylinder3 };
        // The last character picks the reel, with '1' to '3' giving 0 to 2. Advance steps that
        // reel +1 and Back steps it -1, while the other reels keep their figures.
        var reel = move[move.Length - 1] - '1';
        var step = move.StartsWith("Advance") ? 1 : -1;
        return reels.Select((r, i) => i == reel ? r.SimulateRotation(step) : r.GetFigure()).ToArray();
    }

    private static string LosingMove(Machine machine)
    {
        return moves.First(m =>
        {
            var figures = After(machine, m);
            return machine.GetPrice(figures[0], figures[1], figures[2]) == null;
        });
    }

    private static Machine StartNudges()
    {
        var machine = Game.OpenMachine(m => m.minPrice = 3);
        Game.Spin(1);
        Game.Press("CashNudgeButton");
        Assert.Equal("3 NU", machine.infoCollectText.text);
        Assert.Equal("3 NU", machine.infoWinText.text);
        Game.Press("CollectButton");
        Assert.Equal("NUDGES", machine.infoTitle.text);
        Assert.Null(machine.GetPrice());
        return machine;
    }

    [Fact]
    public void NudgesMoveOneReelAStepAndAWinPays()
    {
        var machine = StartNudges();

        var move = LosingMove(machine);
        var figures = After(machine, move);
        Game.Press(move);
        Assert.Equal(figures, new[] { machine.cylinder1.GetFigure(), machine.cylinder2.GetFigure(), machine.cylinder3.GetFigure() });
        // One of the three nudges has been used.
        Assert.Equal(2, Game.Number(machine.nudgeCountText));

        figures = After(machine, "BackButton 2");
        // Pinning the figures that BackButton 2 will leave as a category 3 line makes that nudge
        // win 10 credits, giving 14 + 10, and ends the nudges.
        Game.Pin(new[] { figures[0], figures[1], figures[2], 3 });
        Game.Press("BackButton 2");
        Assert.Equal(14 + 10, Game.Number(machine.creditsText));
        Assert.Equal(0, Game.Number(machine.nudgeCountText));
    }

    [Fact]
    public void LastNudgeWinningNothingPaysMinPrice()
    {
        var machine = StartNudges();

        for (var nudges = 3; nudges > 0; nudges--)
        {
            Assert.Equal("NUDGES", machine.infoTitle.text);
            Game.Press(LosingMove(machine));
        }

        // Three losing nudges use them all up, and the last one pays minPrice: 14 + 3 = 17.
        Assert.Equal(17, Game.Number(machine.creditsText));
        Assert.Equal("1 CREDIT", machine.infoTitle.text);
    }

    [Fact]
    public void TricksSpinToSureWinsWhileTricksRemain()
    {
        var machine = Game.OpenMachine();
        Game.Spin(2);
        Game.Press("LuckyPullButton");
        Assert.Equal("2 TR", machine.infoCollectText.text);
        Game.Press("CollectButton");
        Assert.Equal("TRICKS", machine.infoTitle.text);

        // Category 2 taken as a lucky pull gives 2 tricks. Each trick spin takes no credit and
        // wins 2, 4, 6 or 10, and the second trick ends the round.
        Game.Press("Play");
        Assert.Equal("TRICKS", machine.infoTitle.text);
        Assert.Equal(1, Game.Number(machine.winnerCountText));
        Assert.Contains(Game.Number(machine.creditsText) - 14, new[] { 2, 4, 6, 10 });
        Game.Press("Play");
        Assert.Equal("1 CREDIT", machine.infoTitle.text);
    }

    [Fact]
    public void TrickNeverPaysTheTopTwoCategories()
    {
        var machine = Game.OpenMachine();
        Game.Spin(4);
        Game.Press("LuckyPullButton");
        Game.Press("CollectButton");
        // A first reel of 0 pays category 1, and any figures would pay category 4. Since tricks
        // never pay the top two categories, each of the three tricks must pay 4.
        Game.Pin(new[] { 0, -1, -1, 1 }, new[] { -1, -1, -1, 4 });

        for (var tricks = 3; tricks > 0; tricks--)
        {
            var credits = Game.Number(machine.creditsText);
            Game.Press("Play");
            Assert.Equal(credits + 4, Game.Number(machine.creditsText));
        }
    }
}
