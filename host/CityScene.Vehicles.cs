// Scene 2's vehicles: the vehicle camera, the player's own car and the tank prefab.
using UnityEngine;

namespace Host
{
    public static partial class CityScene
    {
        static void Vehicles()
        {
            GameObject vehicleCam = Kit.Obj("VehicleCamera");
            gameManager.vehicleCamera = vehicleCam.AddComponent<VehicleCamera>();
            gameManager.vehicleCamera.enabled = false;

            playerManager.respOurCar = Kit.Obj("OurCarSpawn", world, new Vector3(8, 0, 0)).transform;
            playerManager.ourCar = StandIn.Engine.Prefab("OurCar");
            playerManager.tankPos = Kit.Obj("TankSpawn", world, new Vector3(-20, 0, 0)).transform;
            playerManager.tankPref = StandIn.Engine.Prefab("Tank");
        }
    }
}
