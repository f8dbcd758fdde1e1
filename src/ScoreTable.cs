/*
 * Places one ScoreLine instance per row under this transform, and Clear removes the existing rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreTable : MonoBehaviour
{
    public void Initialize(ScoreData[] data, ScoreLine scoreLinePrefab)
    {
        for (var i = 0; i < data.Length; i++)
        {
            var line = Instantiate(scoreLinePrefab);
            line.transform.SetParent(transform);
            // Rows start at y = -15 and step 55 units down, so row 2 sits at -125.
            line.GetComponent<RectTransform>().anchoredPosition = new Vector2(10, -15 - 55 * i);
            line.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            line.Set(data[i]);
        }
    }

    public void Clear()
    {
        foreach (Transform child in transform) {
            // Destroy takes effect at the end of the frame, so the old rows still exist until
            // then.
            Destroy(child.gameObject);
        }
    }
}
