/*
 * ScoreData holds one leaderboard row, and ScoreLine renders it as a line of fixed-width text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreData
{
    public int position;
    public int score;
    public string name;
}

public class ScoreLine : MonoBehaviour
{
    public Text text;

    public void Set(ScoreData data)
    {
        // Position and score are right-aligned in five characters each; for example, position 3
        // and score 120 give "    3   120 " followed by the name.
        this.text.text = data.position.ToString().PadLeft(5, ' ') + " " + data.score.ToString().PadLeft(5, ' ') + " " + data.name;
    }
}
