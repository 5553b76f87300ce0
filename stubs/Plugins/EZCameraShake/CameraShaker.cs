/*
 * Replaces the EZCameraShake asset: shakes the camera it sits on. Each shake fades in, then out,
 * and moves the camera's local position by a random offset of its magnitude, roughly per frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        class Shake { public float magnitude, fadeIn, fadeOut, age; }
        readonly List<Shake> shakes = new List<Shake>();
        Vector3 offset;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            shakes.Add(new Shake { magnitude = magnitude, fadeIn = fadeInTime, fadeOut = fadeOutTime });
        }

        void LateUpdate()
        {
            transform.localPosition -= offset;
            offset = Vector3.zero;
            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                Shake s = shakes[i];
                s.age += Time.deltaTime;
                float strength = s.age < s.fadeIn ? s.age / s.fadeIn : 1 - (s.age - s.fadeIn) / s.fadeOut;
                if (s.age >= s.fadeIn + s.fadeOut)
                {
                    shakes.RemoveAt(i);
                    continue;
                }
                offset += Random.insideUnitSphere * s.magnitude * 0.1f * Mathf.Clamp01(strength);
            }
            transform.localPosition += offset;
        }
    }
}
