/*
 * Turns minigun particle hits into damage: for every collision event whose collider is tagged GG,
 * it calls ExplosionHit(1, false, true) on that object's StatesManager.
 */
using System.Collections.Generic;
using UnityEngine;
using MyTPS;

public class Minigun : MonoBehaviour
{
    ParticleSystem part;
    List<ParticleCollisionEvent> collisionEvents;

    void Start()
    {
        part = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

        // Each event counts separately, so several particles in one callback hit several times.
        for (int i = 0; i < numCollisionEvents; i++)
        {
            if(collisionEvents[i].colliderComponent.gameObject.CompareTag("GG"))
            {
                StatesManager sm = collisionEvents[i].colliderComponent.gameObject.GetComponent<StatesManager>();
                sm.ExplosionHit(1, false, true);
            }
        }
    }
}
