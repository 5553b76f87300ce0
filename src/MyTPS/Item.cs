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
        float t;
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
                        if (PoliceManager.inst.stars > 0)
                            PoliceManager.inst.MinusStar(1, true);
                        else
                            return;
                        break;

                    case Items.money:
                        int random = Random.Range(valueEffect - 5, valueEffect + 5);
                        PlayerManager.inst.TakeMoney(random);
                        break;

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
                if (t > 60)
                {
                    Destroy(gameObject);
                }
                t += Time.deltaTime;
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
