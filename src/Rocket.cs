/*
 * Rocket particle effect that explodes on its first matching collision. It spawns a two-second
 * explosion at the hit point, clears the helicopter's target marker, deals 25 damage to the player
 * if within range, and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using MyTPS;

public class Rocket : MonoBehaviour
{
    public GameObject explosion;

    ParticleSystem part;
    List<ParticleCollisionEvent> collisionEvents;
    Transform player;

    void Start()
    {
        part = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
        player = GameObject.FindGameObjectWithTag("GG").transform;
    }

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

        for (int i = 0; i < numCollisionEvents; i++)
        {
            // Only an event against the collided object counts, and the break stops one rocket
            // from exploding twice.
            if(collisionEvents[i].colliderComponent.gameObject == other)
            {
                GameObject expl = Instantiate(explosion, null);
                expl.transform.position = collisionEvents[i].intersection;
                Destroy(expl, 2);

                FindObjectOfType<Helicopter>().DestroyExplosionPrefab();
                // 6*6 compares squared distances, so the blast radius is 6 units.
                if((player.position - collisionEvents[i].intersection).sqrMagnitude < 6*6)
                {
                    player.GetComponent<StatesManager>().ExplosionHit(25, false, true);
                }

                Destroy(gameObject);
                break;
            }
        }
    }
}
