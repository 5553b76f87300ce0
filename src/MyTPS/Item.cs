/*
 * Pickup that reacts when an object whose root is tagged GG enters its trigger. Depending on its
 * kind, it gives a weapon, armor, health or money, removes a police star, or saves the game; it
 * then plays its clip and destroys itself. A pickup that would have no effect returns early and
 * stays in the world. When destroy is set it despawns after 60 seconds, and NeedDestroy removes
 * only ammo and money pickups.
 */
using MyTPS;
using UnityEngine;

namespace MyTPS
{
    public class Item : MonoBehaviour
    {
        public Items item;
        public Weapon weapon;
        public int valueEffect;
        public AudioClip clip;
        public bool destroy;
        float aliveTime;
        StatesManager sm;
        private void OnTriggerEnter(Collider other)
        {
            if (other.transform.root.CompareTag("GG"))
            {
                switch (item)
                {
                    case Items.ammo:
                        PlayerManager.inst.TakeWeapon(weapon);
                        break;

                    case Items.armor:
                        sm = other.transform.root.GetComponent<StatesManager>();
                        // With armor already full, the pickup survives for later.
                        if (sm.curArmor < sm.maxArmor)
                        {
                            sm.TakeArmor(valueEffect);
                        }
                        else
                            return;
                        break;

                    case Items.health:
                        sm = other.transform.root.GetComponent<StatesManager>();
                        if (sm.curHealth < sm.maxHealth)
                        {
                            sm.TakeHeal(valueEffect);
                        }
                        else
                            return;
                        break;

                    case Items.star:
                        // With no stars, the star pickup is left unused.
                        if (PoliceManager.inst.stars > 0)
                            PoliceManager.inst.MinusStar(1, true);
                        else
                            return;
                        break;

                    case Items.money:
                        // Integer Random.Range excludes the upper bound: a valueEffect of 20 gives
                        // 15 to 24.
                        PlayerManager.inst.TakeMoney(Random.Range(valueEffect - 5, valueEffect + 5));
                        break;

                    // Both branches return before the sound and destroy steps, so the save point
                    // stays reusable. valueEffect also indexes respawnPoints.
                    case Items.save:
                        if (PoliceManager.inst.stars == 0)
                        {
                            PlayerManager.inst.saveID = valueEffect;
                            PlayerManager.inst.Save(true);
                            PlayerManager.inst.BlackScreenTransform(PlayerManager.inst.respawnPoints[valueEffect]);
                        }
                        else
                            PlayerManager.inst.TextMessage(4, "Lose your police tail to save", false);
                        return;
                }
                AudioManager.inst.InstSource(clip, transform.position);
                Destroy(gameObject);
            }
        }
        private void Update()
        {
            if (destroy)
            {
                // aliveTime only counts while destroy is set.
                if (aliveTime > 60)
                {
                    Destroy(gameObject);
                }
                aliveTime += Time.deltaTime;
            }
        }


        public void NeedDestroy()
        {
            if (item == Items.ammo || item == Items.money)
            {
                Destroy(gameObject);
            }
        }
    }
}
