/*
 * Holds a set of audio clips and a pitch range, and hands out a uniformly random clip and a random
 * pitch between the two bounds.
 */
using System;
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Audio Holder")]
    public class AudioHolder : ScriptableObject
    {
        public AudioClip[] clips;
        public float minPitch = 1;
        public float maxPitch = 1;
        public AudioClip GetClip()
        {
            return clips[UnityEngine.Random.Range(0, clips.Length)];
        }
        public float GetPitch()
        {
            return UnityEngine.Random.Range(minPitch, maxPitch);
        }
    }
}
