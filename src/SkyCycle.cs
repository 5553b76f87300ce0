/*
 * Runs a looping day-night cycle from Time.time. Every frame it turns elapsed seconds into a
 * minute of a 1440-minute day that starts at noon, moves the sun or moon between two waypoint
 * rotations, and fades the sun light. At dusk and dawn it swaps sun, moon, stars and building
 * emission, with the sun flag making each swap happen once. The skybox texture scrolls
 * horizontally with the time of day.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MaterialBuilds
{
    public MeshRenderer renderer;
    public Material day;
    public Material night;
}
public class SkyCycle : MonoBehaviour
{
    public Transform sunTilt;
    public Transform moonTilt;
    public Transform[] wayPoints;
    public Light lightSun;
    public GameObject stars;
    /// <summary>
    /// Materials whose _Emission is set to 0 by day and 1 by night; they are material assets, so
    /// every renderer using them changes too.
    /// </summary>
    public Material[] builds;

    /// <summary>
    /// Real seconds per game minute; at 0.625, a full day of 1440 minutes takes 900 seconds.
    /// </summary>
    public float secondsPerMinute = 0.625f; //The amount of time that it takes for the time of day to pass 1 minute, with 0.625f being the exact amount of time it take for it to pass.

    bool sun = true;
    private float smoothMin;
    private float texOffset;
    private Material skyMat;
    private void Start()
    {
        skyMat = GetComponent<Renderer>().sharedMaterial; //Get the shared material of the renderer of the game object that the script is attached to. This will be the skybox material.
        foreach(Material m in builds)
        {
            m.SetFloat("_Emission", 0.0f);
        }
        //do some error checking on the time zone value so that it dosen't break
        if (secondsPerMinute == 0)
        {
            Debug.LogError("Error! Can't have a time of zero, changed to 0.01 instead."); //Debug
            secondsPerMinute = 0.01f; //If the time zone boost is set to zero, change it to a small amount so that the alogithm dosen't have a divide by zero error.
        }
    }

    public void UpdateSky()
    {
        //do some error checking on the time zone value so that it dosen't break
        if (secondsPerMinute == 0)
        {
            secondsPerMinute = 0.01f; //If the time zone boost is set to zero, change it to a small amount so that the alogithm dosen't have a divide by zero error.
        }
        // At Time.time 0 this gives 720, which is noon, and sun starts true to match.
        smoothMin = (Time.time / secondsPerMinute) + 720; // 12 hour offset so that there will be a smooth transition that has no teleportations happening.

        smoothMin = smoothMin - Mathf.Floor(smoothMin / 1440f) * 1440f; //the smoothMin is moded by 1440 (1440 minutes in a day) so that it fits into a single 1440 minutes loop
        float hour = smoothMin / 60f; //we get the current hour by dividing the minutes by 60 (60 minutes in an hour) 

        // Sun phase: from 6 to 10 the light rises from 0.6 to 1.2 (hour 8 gives 0.9). Between 10
        // and 16 nothing changes. From 16 the light falls back and the sun swings toward the first
        // waypoint.
        if (sun)
        {
            if (hour > 6f && hour < 10f) //check if we are between 6am and 10am (6am + 4 hours)
            {
                float delta = (hour - 6f) / 4f; //get t value by dividing actual hour with our 4 hour margin
                lightSun.intensity = Mathf.Lerp(0.6f, 1.2f, delta); //lerp between our values for transition.
                sunTilt.rotation = Quaternion.Lerp(wayPoints[0].rotation, wayPoints[1].rotation, delta);

            }

            if (hour > 16f) //check if we are past 4pm
            {
                float delta = (hour - 16f) / 4f; //get t value by dividing actual hour with our 4 hour margin
                lightSun.intensity = Mathf.Lerp(1.2f, 0.6f, delta); //lerp between our values for transition.
                sunTilt.rotation = Quaternion.Lerp(wayPoints[1].rotation, wayPoints[0].rotation, delta);
                // Past 20 the swap happens once and the flag flips, so the moon branch below also
                // runs in this same frame.
                if (hour > 20f) // check if 8pm, if so transition to moon
                {

                    sunTilt.rotation = wayPoints[0].rotation;
                    moonTilt.gameObject.SetActive(true);
                    sunTilt.gameObject.SetActive(false);
                    stars.SetActive(true);
                    foreach (Material m in builds)
                    {
                        m.SetFloat("_Emission", 1.0f);
                    }
                    lightSun.intensity = 0.6f;
                    sun = !sun;
                }

            }
        }

        if (!sun)
        {
            // Moon phase: after 20 the moon moves over two hours; Quaternion.Lerp clamps its
            // factor, so past 22 the moon rests at the second waypoint until 4.
            if (hour > 20f)
            {
                float delta = (hour - 20f) / 2f;
                moonTilt.rotation = Quaternion.Lerp(wayPoints[0].rotation, wayPoints[1].rotation, delta);
            }
            if (hour > 4f && hour < 7f)
            {
                float delta = (hour - 4f) / 2f;
                moonTilt.rotation = Quaternion.Lerp(wayPoints[1].rotation, wayPoints[0].rotation, delta);
                // After 6 the sun returns; the sun branch has already run this frame, so its
                // 6-to-10 ramp starts on the next frame.
                if (hour > 6f)
                {
                    moonTilt.rotation = wayPoints[0].rotation;
                    moonTilt.gameObject.SetActive(false);
                    sunTilt.gameObject.SetActive(true);
                    stars.SetActive(false);
                    foreach (Material m in builds)
                    {
                        m.SetFloat("_Emission", 0.0f);
                    }
                    sun = !sun;

                }
            }
        }
        // The offset follows the cosine of the day fraction and stays within 0..0.5, being 0 at
        // noon and 0.5 at midnight; it is then rounded to three decimals.
        texOffset = Mathf.Cos(smoothMin / 1440f * 2f * Mathf.PI) * 0.25f + 0.25f;
        skyMat.mainTextureOffset = new Vector2(Mathf.Round((texOffset - Mathf.Floor(texOffset / 360f) * 360f) * 1000) / 1000, 0);
    }

    private void Update()
    {
        UpdateSky();
    }
}
