using UnityEngine;
using Xunit;

// The stand-ins are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GlobalTests
{
    [Fact]
    public void GamesPlayedIsKeptInPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        Assert.Equal(0, Global.GamesPlayed);
        Global.GamesPlayed = 3;
        Assert.Equal(3, PlayerPrefs.GetInt("gamesPlayed"));
        Assert.Equal(3, Global.GamesPlayed);
    }
}
