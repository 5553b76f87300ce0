/*
 * Setup data for car-theft missions. CarTheft holds the fields both kinds share, including a door
 * Animator and a box gate that DoorUp and DoorDown switch together. The on-point kind adds
 * bouncers and target positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS.Missions
{
    [System.Serializable]
    public class CarTheftOnPoint : CarTheft
    {
        public List<GameObject> cartheft_bouncers;
        public List<TargetPos> cartheft_target_pos;
    }

    public class CarTheft
    {
        public int ID;
        public Transform cartheft_player_pos;
        public Transform cartheft_our_car_pos;
        public List<GameObject> cartheft_targets;
        public Animator cartheft_door;
        public GameObject cartheft_boxGate;
        public GameObject cartheft_trig;
        public int money;

        public void DoorUp()
        {
            // The gate object is off while the door is up and on while it is down.
            cartheft_door.SetBool("up", true);
            cartheft_boxGate.SetActive(false);
        }

        public void DoorDown()
        {
            cartheft_door.SetBool("up", false);
            cartheft_boxGate.SetActive(true);
        }
    }
}
