/*
 * Fills the all-time and daily leaderboard tables from Google Play Games. LoadScores shows both
 * loading icons, clears both tables, and requests the top 10 of each leaderboard. Each valid
 * result is converted to ScoreData, its user IDs are resolved to display names, and then it is
 * handed to its table and that table's icon is hidden. The two requests finish independently, and
 * a result that is not valid leaves its icon showing.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ScoreBoard : MonoBehaviour
{
    public ScoreLine scoreLinePrefab;

    public ScoreTable allTimeScores;
    public ScoreTable dailyScores;

    public GameObject allTimeLoadingIcon;
    public GameObject dailyLoadingIcon;

    public void LoadScores()
    {
        allTimeLoadingIcon.SetActive(true);
        dailyLoadingIcon.SetActive(true);

        allTimeScores.Clear();
        dailyScores.Clear();

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID", 
            LeaderboardStart.TopScores, 
            10, 
            LeaderboardCollection.Public, 
            LeaderboardTimeSpan.AllTime, 
            (result) =>
            {
                ScoresLoaded(result);
            });

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID",
            LeaderboardStart.TopScores,
            10,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Daily,
            (result) =>
            {
                DailyScoresLoaded(result);
            });
    }

    private void ConvertScores(LeaderboardScoreData data, Action<ScoreData[]> callback)
    {
        // The array length follows the returned scores, so there can be fewer than 10 rows.
        var scores = new ScoreData[data.Scores.Length];
        for (int i = 0; i < data.Scores.Length; i++)
        {
            var score = data.Scores[i];
            scores[i] = new ScoreData
            {
                position = score.rank,
                name = score.userID,
                score = (int)score.value
            };
        }

        // If the player ranks below the last listed row, that row is replaced with the player's
        // own entry. For example, with ranks 1 to 10 and the player at 37, row 10 shows rank 37.
        if (data.Scores.Length > 0 && data.PlayerScore.rank > data.Scores[data.Scores.Length - 1].rank)
        {
            scores[data.Scores.Length - 1] = new ScoreData
            {
                position = data.PlayerScore.rank,
                name = data.PlayerScore.userID,
                score = (int)data.PlayerScore.value
            };
        }

        var users = new List<string>();
        foreach (var score in scores)
        {
            users.Add(score.name);
        }

        // Names are matched by ID, and an entry with no matching user keeps its raw user ID as the
        // name.
        Social.LoadUsers(users.ToArray(), (names) =>
        {
            foreach (var score in scores)
            {
                foreach (var user in names)
                {
                    if (user.id == score.name)
                    {
                        score.name = user.userName;
                    }
                }
            }
            callback(scores);
        });
    }

    private void ScoresLoaded(LeaderboardScoreData data)
    {
        if (data.Valid)
        {
            ConvertScores(data, ScoresConverted);
        }
    }

    private void ScoresConverted(ScoreData[] scores)
    {
        allTimeScores.Initialize(scores, scoreLinePrefab);
        allTimeLoadingIcon.SetActive(false);
    }

    private void DailyScoresLoaded (LeaderboardScoreData data)
    {
        if (data.Valid)
        {
            ConvertScores(data, DailyScoresConverted);
        }
    }

    private void DailyScoresConverted(ScoreData[] scores)
    {
        dailyScores.Initialize(scores, scoreLinePrefab);
        dailyLoadingIcon.SetActive(false);
    }

    void Update ()
    {
		    
	}
    /// <summary>
    /// Prepends a space to odd-length strings so the length is even; for example, "abc" becomes "
    /// abc".
    /// </summary>
    string Pad2(string str)
    {
        if (str.Length % 2 == 0)
        {
            return str;
        }

        return " " + str;
    }
}
