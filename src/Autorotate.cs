using UnityEngine;

/// <summary>
/// Turns the rect by angle degrees once every five frames, so speed depends on frame rate.
/// </summary>
public class Autorotate : MonoBehaviour
{
    public float angle;
    private int counter;

// Use this for initialization
void Start()
    {
        counter = 5;
    }

// Update is called once per frame
void Update()
    {
        counter--;
        if (counter == 0)
        {
            counter = 5;
            GetComponent<RectTransform>().Rotate(0.0f, 0.0f, angle);
        }
    }
}
