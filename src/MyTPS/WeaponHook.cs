/*
 * Init makes a child audio source and caches the BulletPath and the child particle systems. Shoot
 * and PlayAudio use those cached references, so Init must run before either of them. Shoot plays
 * every child particle system unless the scope flag is set, then calls ShootGrenade on the
 * BulletPath if one exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

namespace MyTPS
{
    public class WeaponHook : MonoBehaviour
    {
        // left hand grip position
        public Transform leftHandIK;

        public BoolVariable scope;

        public AudioMixerGroup mixer;

        // must be initted first
        private ParticleSystem[] particles;

        BulletPath path;

        AudioSource source;

        // call this in the awake method of the player state controller
        public void Init ()
        {
            // instantiate the AudioSource here
            GameObject audioHolder = new GameObject ();
            audioHolder.name = "audio holder";
            audioHolder.transform.parent = transform;
            // Placed one unit ahead along the weapon's local forward axis, so the sound comes from
            // in front of the weapon.
            audioHolder.transform.localPosition = Vector3.forward;
            source = audioHolder.AddComponent<AudioSource> ();
            source.spatialBlend = 1;
            source.outputAudioMixerGroup = mixer;

            path = GetComponent<BulletPath> ();
            particles = GetComponentsInChildren<ParticleSystem> ();

        }

        public void Shoot ()
        {
            // A missing scope flag counts as not aiming.
            if (scope == null || !scope.value)
            {
                for (int i = 0; i < particles.Length; i++)
                {
                    particles[i].Play();
                }
            }
            
            if (path != null)
            {
                path.ShootGrenade();
            }
        }

        /// <summary>
        /// The spatial blend stays on the shared source after this call and replaces the fully 3D value
        /// that Init set.
        /// </summary>
        public void PlayAudio (AudioHolder holder, float spatialBlend)
        {
            source.pitch = holder.GetPitch();
            source.spatialBlend = spatialBlend;
            source.PlayOneShot(holder.GetClip());
        }
    }
}
