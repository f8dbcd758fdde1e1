/*
 * Stores a count of games played in PlayerPrefs, which is created as zero on the first read.
 */
using UnityEngine;

public static class Global
{
    public static int GamesPlayed
    {
        get
        {
            if (!PlayerPrefs.HasKey("gamesPlayed")) PlayerPrefs.SetInt("gamesPlayed", 0);
            return PlayerPrefs.GetInt("gamesPlayed");
        }
        set
        {
            PlayerPrefs.SetInt("gamesPlayed", value);
        }
    }
}
