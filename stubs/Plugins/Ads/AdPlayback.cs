/*
 * Shared by the three ad SDK stand-ins (ads are not rebuilt): a shown ad "plays" for one second of
 * unscaled time, whatever Time.timeScale is, then its network's callbacks run on the main loop, as
 * the SDKs call back after the player closes the ad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdPlayback : MonoBehaviour
{
    public const float AdLength = 1f;
    static AdPlayback runner;
    readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();

    public static void After(Action done)
    {
        if (!runner)
        {
            GameObject go = new GameObject("Ad playback");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AdPlayback>();
        }
        runner.pending.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + AdLength, done));
    }

    void Update()
    {
        foreach (KeyValuePair<float, Action> p in pending.ToArray())
        {
            if (Time.realtimeSinceStartup < p.Key) continue;
            pending.Remove(p);
            p.Value();
        }
    }
}
