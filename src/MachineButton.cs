/*
 * Sets the light image's colour every frame from a state that other code sets through SetState.
 * None and Off show offColor and On shows onColor. Blink and Strobo switch between two colours
 * based on the millisecond field of the wall clock, so the timing does not depend on frame rate.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MachineButton : MonoBehaviour
{
    public Image lightImage;

    MachineButtonState state;
        
    public Color offColor = new Color(0.25f, 0.25f, 0.1f);
    public Color onColor = new Color(1f, 0.9f, 0.1f);
    public Color blinkColor = new Color(1, 1, 1);
    private Color blinkColor2 = Color.black;
    public Color stroboColor = new Color(1, 1, 1);

    private void Start()
    {
        // Set once in Start to 60% of blinkColor's RGB with alpha 1, so later runtime edits to
        // blinkColor do not change the dim phase.
        blinkColor2 = new Color(blinkColor.r * 0.6f, blinkColor.g * 0.6f, blinkColor.b * 0.6f);
    }

    private void Update()
    {
        switch (state)
        {
            case MachineButtonState.None:
            case MachineButtonState.Off:
                lightImage.color = offColor;
                break;
            case MachineButtonState.On:
                lightImage.color = onColor;
                break;
            case MachineButtonState.Blink:
                var ms = DateTime.Now.Millisecond;
                // Millisecond runs from 0 to 999, and 1000 divides evenly by 250, so this gives
                // four blinks a second with no jump at second boundaries; for example, ms 130
                // gives 130 % 250 = 130, which is 125 or more, so the dim colour shows.
                if (ms % 250 < 125)
                {
                    lightImage.color = blinkColor;
                }
                else
                {
                    lightImage.color = blinkColor2;
                }
                break;
            case MachineButtonState.Strobo:
                var ms2 = DateTime.Now.Millisecond;
                // Ten flashes a second, half lit and half off; for example, ms 372 gives 72, which
                // is 50 or more, so offColor shows.
                if (ms2 % 100 < 50)
                {
                    lightImage.color = stroboColor;
                }
                else
                {
                    lightImage.color = offColor;
                }
                break;
        }
    }

    public void SetState(MachineButtonState state)
    {
        this.state = state;
    }
}
