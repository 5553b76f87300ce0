/*
 * Tracks the wanted level. Kills reported through Killing raise stars in Update, and each level
 * sets police caps, tier values and the GameManager caps on civilians and traffic. While wanted,
 * Update invokes inSightEvent each frame with a shared list that listeners fill; if no entry is
 * true, countdown unseenTimer runs down and a star is lost when it expires. Seeing the player or a new kill
 * resets unseenTimer. Init must run first, since it creates the list, sets inst and records the starting
 * caps that star changes scale from.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MyTPS
{
    public class PoliceManager : MonoBehaviour
    {
        /// <summary>
        /// Listeners receive the shared list each frame while wanted, and null once the last star
        /// is lost.
        /// </summary>
        public delegate void InSight(List<bool> vis);
        public static PoliceManager inst;
        public int stars;
        public Animator[] UIStars;
        public int maxPolice;
        public int curPolice;
        public int maxPoliceCars;
        public int curPoliceCars;
        public int startMaxHum, startMaxVeh;
        /// <summary>
        /// Kills since the last star change; both PlusStar and MinusStar reset it.
        /// </summary>
        public int curKill;
        public int plusShootDis;
        public bool vision;
        public int hashWeapon = 1;
        public bool canStars = true;
        static List<bool> allVis;
        public InSight inSightEvent;
        /// <summary>
        /// Seconds left before one star is dropped while the player is unseen.
        /// </summary>
        float unseenTimer;
        /// <summary>
        /// Set by Killing and cleared in Update once it has refreshed unseenTimer.
        /// </summary>
        bool killing;

        public void Init()
        {
            inst = this;
            startMaxHum = GameManager.instance.maxHumans;
            startMaxVeh = GameManager.instance.maxVehicles;
            allVis = new List<bool>();
        }

        /// <summary>
        /// Plus police stars
        /// </summary>
        /// <param name="count"></param>
        public void PlusStar(int count)
        {
            // Does nothing once stars equals the number of UI star animators.
            if (stars == UIStars.Length)
            {
                return;
            }
            AudioManager.inst.SirenSound(true);
            // Each new star plays its animation before the count rises, so the animator index is
            // the star's zero-based position.
            for (int i = 0; i < count && stars < UIStars.Length; i++)
            {
                UIStars[stars].CrossFade("PlusStar", 0);
                stars++;
            }
            // Caps shrink from the starting values. With 20 humans and 20 vehicles at start, two
            // stars give 10 and 10, three give 5 humans and no vehicles, and four give no humans.
            switch (stars)
            {
                case 1:
                    maxPolice = 1;
                    hashWeapon = 1;
                    unseenTimer = 15;
                    AudioManager.inst.PoliceTalk(0);
                    break;
                case 2:
                    maxPoliceCars = 1;
                    maxPolice = 4;
                    hashWeapon = 1;
                    GameManager.instance.maxHumans -= (startMaxHum / 2);
                    GameManager.instance.maxVehicles -= (startMaxVeh / 2);
                    unseenTimer = 10;
                    AudioManager.inst.PoliceTalk(1);
                    break;
                case 3:
                    maxPoliceCars = 1;
                    maxPolice = 5;
                    hashWeapon = 6;
                    plusShootDis = 3;
                    GameManager.instance.maxHumans -= (GameManager.instance.maxHumans / 2);
                    GameManager.instance.maxVehicles = 0;
                    unseenTimer = 10;
                    AudioManager.inst.PoliceTalk(2);
                    break;
                case 4:
                    maxPoliceCars = 1;
                    maxPolice = 6;
                    hashWeapon = 10;
                    plusShootDis = 6;
                    GameManager.instance.maxHumans = 0;
                    unseenTimer = 10;
                    AudioManager.inst.PoliceTalk(3);
                    break;
            }
            // Resetting curKill means the next level needs its full kill count again.
            curKill = 0;
        }

        /// <summary>
        /// Minus police stars
        /// </summary>
        /// <param name="count"></param>
        /// <param name="talk"></param>
        public void MinusStar(int count, bool talk = true)
        {
            curKill = 0;
            if (stars == 0)
            {
                return;
            }
            for (int i = 0; i < count; i++)
            {
                // Stars are lowered before the animator is indexed, so removing the third star
                // animates UIStars[2].
                stars--;
                UIStars[stars].CrossFade("MinusStar", 0);
            }
            // Caps grow back in steps. With the same start of 20 and 20, three stars give 5
            // humans, two give 10 and 10, one gives 20 and 20, and zero restores the exact
            // starting caps.
            switch (stars)
            {
                case 0:
                    AudioManager.inst.SirenSound(false);
                    maxPolice = 0;
                    maxPoliceCars = 0;
                    plusShootDis = 0;
                    hashWeapon = 1;
                    GameManager.instance.maxHumans = startMaxHum;
                    GameManager.instance.maxVehicles = startMaxVeh;
                    unseenTimer = 0;
                    if (inSightEvent != null)
                    {
                        inSightEvent(null);
                    }
                    if (talk)
                    {
                        AudioManager.inst.PoliceTalk(4);
                    }
                    break;
                case 1:
                    maxPolice = 2;
                    maxPoliceCars = 0;
                    plusShootDis = 0;
                    hashWeapon = 1;
                    GameManager.instance.maxHumans += (startMaxHum / 2);
                    GameManager.instance.maxVehicles += (startMaxVeh / 2);
                    unseenTimer = 15;
                    break;
                case 2:
                    maxPoliceCars = 1;
                    maxPolice = 4;
                    plusShootDis = 0;
                    hashWeapon = 1;
                    GameManager.instance.maxHumans += (startMaxHum / 4);
                    GameManager.instance.maxVehicles += (startMaxVeh / 2);
                    unseenTimer = 10;
                    break;
                case 3:
                    maxPoliceCars = 1;
                    maxPolice = 5;
                    plusShootDis = 3;
                    hashWeapon = 6;
                    GameManager.instance.maxHumans += (startMaxHum / 4);
                    unseenTimer = 10;
                    break;
            }
        }

        public void Killing(int value)
        {
            // Kills add up until the next star change, and the flag lets Update refresh the sight
            // countdown.
            curKill += value;
            killing = true;
        }

        void Update()
        {
            if (stars > 0)
            {
                if (inSightEvent != null)
                {
                    inSightEvent(allVis);
                    // vision becomes true if any listener entry is true; with an empty list the
                    // loop never runs and vision keeps last frame's value.
                    foreach (bool seen in allVis)
                    {
                        if (seen == true)
                        {
                            vision = true;
                            break;
                        }
                        else
                        {
                            vision = false;
                        }
                    }
                }
                else
                {
                    vision = false;
                }
                if (!vision)
                {
                    // When unseenTimer runs out, MinusStar sets unseenTimer for the new level, so stars drop one at a
                    // time: the last star goes after 15 seconds unseen and higher ones after 10.
                    if (unseenTimer <= 0)
                    {
                        MinusStar(1);
                    }
                    else
                    {
                        unseenTimer -= Time.deltaTime;
                    }
                }
                // Cleared every frame so listeners start from an empty list next time.
                allVis.Clear();
            }

            // While canStars is false, stars neither rise nor have unseenTimer refreshed, though the unseen
            // countdown above still runs.
            if (canStars)
            {
                // Thresholds count kills since the last change: one kill raises levels 0 and 1,
                // two kills raise level 2, three raise level 3, and at level 4 kills only refresh
                // unseenTimer.
                switch (stars)
                {
                    case 0:
                        if (curKill > 0)
                        {
                            PlusStar(1);
                        }
                        break;
                    case 1:
                        if (curKill > 0)
                        {
                            PlusStar(1);
                        }
                        // After a rise, PlusStar's two-star timeout stands.
                        else if (vision || killing)
                        {
                            unseenTimer = 15;
                            killing = false;
                        }
                        break;
                    case 2:
                        if (curKill > 1)
                        {
                            PlusStar(1);
                        }
                        if (vision || killing)
                        {
                            unseenTimer = 10;
                            killing = false;
                        }
                        break;
                    case 3:
                        if (curKill > 2)
                        {
                            PlusStar(1);
                        }
                        if (vision || killing)
                        {
                            unseenTimer = 10;
                            killing = false;
                        }
                        break;
                    case 4:
                        if (vision || killing)
                        {
                            unseenTimer = 10;
                            killing = false;
                        }
                        break;
                }
            }
        }
    }
}
