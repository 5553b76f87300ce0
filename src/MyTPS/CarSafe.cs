using UnityEngine;

namespace MyTPS
{
    public class CarSafe : MonoBehaviour
    {
        private bool remove;
        private AIVehicle aiv;
        public int ID;


        private void Start()
        {
            this.remove = false;
            this.aiv = base.GetComponent<AIVehicle>();
        }

        private void OnDestroy()
        {
            Minimap.inst.RemoveObject(base.transform);
            if (GameManager.instance.player.parent == null && !RepeatMissionManager.inst.missionStop)
            {
                PlayerManager.inst.Death();
            }
        }

        private void Update()
        {
            if (!this.remove && this.aiv.vehicleStatus == VehicleStatus.Player)
            {
                this.remove = true;
                Minimap.inst.RemoveObject(base.transform);
                switch (RepeatMissionManager.inst.currentMission.repeatMission)
                {
                    case RepeatMissions.CarTheftOnPoint:
                        Minimap.inst.AddObject(RepeatMissionManager.inst.missions_CarTheft[ID].cartheft_door.transform, 4);
                        NavigationArrow.inst.target = RepeatMissionManager.inst.missions_CarTheft[ID].cartheft_door.transform;
                        break;
                    case RepeatMissions.CarTheftUnderway:
                        Minimap.inst.AddObject(RepeatMissionManager.inst.missions_CarTheft_Way[ID].cartheft_door.transform, 4);
                        NavigationArrow.inst.target = RepeatMissionManager.inst.missions_CarTheft_Way[ID].cartheft_door.transform;
                        break;
                }
            }
        }
    }
}
