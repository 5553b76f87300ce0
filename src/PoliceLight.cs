/*
 * Pulses two lens flares in opposite phase: blue brightness changes by 0.1 per second, turning
 * once past 0.3 or below 0.1, while red moves by the same amount the other way.
 */
using UnityEngine;

public class PoliceLight : MonoBehaviour
{
    public LensFlare blue, red;
    bool change;
    void Update()
    {
        if (blue.brightness > 0.3f) 
            change = true;
        if (blue.brightness < 0.1f)
            change = false;
        blue.brightness += change ? -Time.deltaTime * 0.1f : Time.deltaTime * 0.1f;
        red.brightness += change ? Time.deltaTime * 0.1f : -Time.deltaTime * 0.1f;
    }
}
