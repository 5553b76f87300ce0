// Scene 2's side jobs and missions: MissionController and RepeatMissionManager.
using MyTPS;
using UnityEngine;

namespace Host
{
    public static partial class CityScene
    {
        static void Missions()
        {
            GameObject controllerObj = Kit.Obj("MissionController");
            MissionController controller = controllerObj.AddComponent<MissionController>();
            controller.btnStartMission = Kit.Button("StartMission", tps).gameObject;
            controller.btnAction = Kit.Button("MissionAction", tps).gameObject;
            controller.timerObj = Kit.Text("MissionTimer", tps).gameObject;
            controller.missionTaxi = Kit.Obj("MissionTaxi", controllerObj.transform);
            controller.missionCargo = Kit.Obj("MissionCargo", controllerObj.transform);
            controller.stopPlace = Kit.Obj("StopPlace", world);

            Kit.Obj("RepeatMissionManager").AddComponent<RepeatMissionManager>();
        }
    }
}
