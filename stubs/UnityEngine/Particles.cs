// Stands in for the Unity engine: a particle system plays while its object is active (play on
// awake) until stopped; nothing is drawn. Where a script on its object takes OnParticleCollision,
// its particles fly as Unity's defaults have them (10 a second, speed 5, lifetime 5): each goes
// along the system's forward and collides with the first non-trigger collider within its reach of
// 25, which the script hears through OnParticleCollision(GameObject) and GetCollisionEvents.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
        public Component colliderComponent { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        const float RateOverTime = 10, StartSpeed = 5, StartLifetime = 5;
        bool stopped;
        float emission;
        readonly List<ParticleCollisionEvent> events = new List<ParticleCollisionEvent>();

        public bool isPlaying { get { return !stopped && gameObject.activeInHierarchy; } }
        public void Play() { stopped = false; }
        public void Stop() { stopped = true; }
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            foreach (ParticleCollisionEvent e in events)
                if (e.colliderComponent.gameObject == go) collisionEvents.Add(e);
            return collisionEvents.Count;
        }

        internal static void StepAll(float dt)
        {
            foreach (ParticleSystem ps in Engine.Live<ParticleSystem>())
                if (ps.isPlaying) ps.Step(dt);
        }

        void Step(float dt)
        {
            List<MonoBehaviour> receivers = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
                if (Messages.Find(mb.GetType(), "OnParticleCollision", 1) != null) receivers.Add(mb);
            if (receivers.Count == 0) return;
            for (emission += dt * RateOverTime; emission >= 1 && isPlaying; emission--)
            {
                RaycastHit hit;
                if (!Physics.Raycast(transform.position, transform.forward, out hit, StartSpeed * StartLifetime, Physics.AllLayers, QueryTriggerInteraction.Ignore))
                    continue;
                events.Add(new ParticleCollisionEvent { intersection = hit.point, colliderComponent = hit.collider });
                foreach (MonoBehaviour mb in receivers)
                    if (mb.isActiveAndEnabled) Messages.Send(mb, "OnParticleCollision", hit.collider.gameObject, false);
                events.Clear();
            }
        }
    }
}
