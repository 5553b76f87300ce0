// Stands in for the Unity engine: a particle system plays and stops; nothing is emitted.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
        public Component colliderComponent { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            return 0;
        }
    }
}

namespace UnityEngine.Scripting.APIUpdating
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class MovedFromAttribute : System.Attribute
    {
        public MovedFromAttribute(string sourceNamespace) { }
        public MovedFromAttribute(bool autoUpdateAPI, string sourceNamespace = null, string sourceAssembly = null, string sourceClassName = null) { }
    }
}
