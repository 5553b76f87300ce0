using System.Linq;
using MyTPS;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class VehicleTests : GameTest
    {
        static Transform Player { get { return GameObject.FindGameObjectWithTag("GG").transform; } }
        static StatesManager States { get { return PlayerManager.inst.player; } }
        static AIVehicle Vehicle(string name) { return Object.FindObjectsOfType<AIVehicle>().First(v => v.name == name); }

        void Fire(int weaponId)
        {
            Run("call PlayerManager.TakeWeapon " + weaponId + " 2 true", "wait 0.1", "call WeaponUIButton.Click @Weapon" + weaponId,
                "wait 0.5", "button Fire down", "wait 1", "button Fire up");
        }

        AIVehicle TrafficCar()
        {
            for (int i = 0; i < 30; i++)
            {
                Run("wait 1");
                AIVehicle car = Object.FindObjectsOfType<AIVehicle>().FirstOrDefault(v => v.name == "Car(Clone)" && v.vehicleStatus == VehicleStatus.AI);
                if (car != null) return car;
            }
            return null;
        }

        [Fact]
        public void PlayerDrivesTheCarBikeHelicopterAndTank()
        {
            PlayerPrefs.SetInt("Tank", 1);
            LoadCity();
            States.godMod = true;
            Run("call CreateAI.CreateObjects False");
            Assert.StartsWith("GetInVehicle\n", Run("goto OurCarExit0", "show GetInVehicle"));
            Run("call GameManager.GetInOut 0", "wait 1.5");
            AIVehicle car = Player.root.GetComponent<AIVehicle>();
            Assert.Equal("OurCar(Clone)", car.name);
            Assert.Equal(CharState.car, States.curState);
            Assert.Equal(VehicleStatus.Player, car.vehicleStatus);
            string dash = Run("call GameManager.VehicleAccelForward 1", "wait 2", "call GameManager.VehicleAccelForward 0", "show Car_UI");
            Assert.Contains("Speed text=\"43\"", dash);
            Assert.Contains("Gear text=\"2\"", dash);
            Run("call GameManager.GetInOut 1", "wait 1.5");
            Assert.Null(Player.parent);
            Assert.Equal(CharState.normal, States.curState);
            Assert.Equal(VehicleStatus.EmptyOn, car.vehicleStatus);
            Assert.False(GameManager.instance.Car_UI.activeSelf);

            Run("wait 2", "goto BikeExitL", "call GameManager.GetInOut 0", "wait 1.5", "call GameManager.VehicleAccelForward 1", "wait 1");
            Assert.Equal("Bike", Player.root.name);
            Assert.True(Player.root.GetComponent<AIVehicle>().vehicleSpeed > 15);
            Run("call GameManager.VehicleAccelForward 0", "wait 1", "call GameManager.GetInOut 1", "wait 4");

            Run("goto HelicopterExit", "call GameManager.GetInOut 2", "wait 1.5", "axis Vertical 1", "wait 5", "axis Vertical 0");
            Assert.Contains("HeightText text=\"23\"", Run("show Heli_UI"));
            Run("call GameManager.GetInOut 3", "wait 1.5");
            Assert.Equal(0, Player.position.y, 3);
            Assert.Equal(CharState.normal, States.curState);

            Run("goto TankExit", "call GameManager.GetInOut 4", "wait 1.5");
            Tank tank = Player.root.GetComponent<Tank>();
            Assert.True(GameManager.instance.Tank_UI.activeSelf);
            Vector3 from = tank.transform.position;
            Run("axis TankVer 1", "axis TankHor2 1", "wait 2", "axis TankVer 0", "axis TankHor2 0");
            Assert.True(Vector3.Distance(from, tank.transform.position) > 2);
            Assert.True(tank.Turret.transform.localEulerAngles.y > 1);
            Run("button FireTank down", "wait 0.02", "button FireTank up", "button SwitchGunTank down", "wait 0.02", "button SwitchGunTank up");
            Assert.NotNull(GameObject.Find("TankRocket(Clone)"));
            Assert.Equal(1, tank.CurrentWeapon);
            Run("button SwitchGunTank down", "wait 0.2", "button SwitchGunTank up");
            Assert.Equal(0, tank.CurrentWeapon);
            Run("call GameManager.GetInOut 5", "wait 1.5");
            Assert.Null(Player.parent);
            Assert.Equal(0, StandIn.Engine.ExceptionCount);
        }

        [Fact]
        public void ShotsShellsAndWaterWreckVehiclesAndACarBreaksProps()
        {
            PlayerPrefs.SetInt("Tank", 1);
            LoadCity();
            States.godMod = true;
            AIVehicle car = TrafficCar();
            Run("call CreateAI.CreateObjects False");
            AIManager driver = car.GetComponent<CarComponents>().sitPoint[0].GetComponentInChildren<AIManager>();
            car.transform.position = Player.position + new Vector3(0, 0, 10);
            car.GetComponent<VehicleControl>().LongBrake();
            Fire(15);
            Assert.False(car.gameObject.activeSelf);
            Assert.True(driver.states.states.isDead);
            Assert.Null(driver.transform.parent);
            Assert.NotNull(GameObject.Find("CarWreck(Clone)"));

            Run("goto OurCarExit0", "call GameManager.GetInOut 0", "wait 1.5", "call GameManager.VehicleAccelForward 1", "wait 4", "call GameManager.VehicleAccelForward 0");
            Assert.False(GameObject.Find("Tree").GetComponent<CapsuleCollider>().enabled);
            Assert.False(GameObject.Find("Hydrant").GetComponent<SphereCollider>().enabled);
            Assert.Null(GameObject.Find("Box"));
            Assert.True(States.states.isDead);
            Run("wait 8");
            Assert.False(States.states.isDead);
            Assert.Null(Player.parent);
            Assert.Equal(CharState.normal, States.curState);

            Run("goto TankExit", "call GameManager.GetInOut 4", "wait 1.5");
            Tank tank = Player.root.GetComponent<Tank>();
            AIVehicle own = Vehicle("OurCar(Clone)");
            own.transform.position = tank.transform.position + tank.transform.forward * 15;
            Run("button FireTank down", "wait 0.02", "button FireTank up", "wait 1");
            Assert.True(own.dead);
            Assert.Equal(0, StandIn.Engine.ExceptionCount);
        }

        [Fact]
        public void TrafficTakesTheJunctionDriversFleeShotsAndArePulledOut()
        {
            LoadCity();
            States.godMod = true;
            for (int i = 0; i < 60 && !Object.FindObjectsOfType<AIVehicle>().Any(v => v.currentNode && v.currentNode.name == "Junction"); i++)
                Run("wait 1");
            AIVehicle turning = Object.FindObjectsOfType<AIVehicle>().First(v => v.currentNode && v.currentNode.name == "Junction");
            Transform came = turning.lastNode;
            Run("wait 18");
            Assert.NotEqual("Junction", turning.currentNode.name);
            Assert.NotSame(came, turning.lastNode);

            // A car stopped just behind another waits, brakes, then first moves back, away from it.
            AIVehicle blocked = TrafficCar();
            blocked.GetComponent<VehicleControl>().LongBrake();
            Run("wait 1");
            blocked.transform.position = Player.position + new Vector3(0, 0, 20);
            blocked.transform.rotation = Quaternion.identity;
            Vehicle("OurCar(Clone)").transform.position = blocked.transform.position + new Vector3(0, 0, 6);
            Vehicle("OurCar(Clone)").transform.rotation = Quaternion.identity;
            blocked.GetComponent<VehicleControl>().stopCar = false;
            Vector3 stand = blocked.transform.position;
            for (int i = 0; i < 80 && Vector3.Distance(stand, blocked.transform.position) < 0.5f; i++) Run("wait 0.2");
            Assert.True(blocked.transform.position.z < stand.z);

            AIVehicle car = TrafficCar();
            Run("call CreateAI.CreateObjects False");
            AIManager driver = car.GetComponent<CarComponents>().sitPoint[0].GetComponentInChildren<AIManager>();
            car.transform.position = Player.position + new Vector3(0, 0, 10);
            car.GetComponent<VehicleControl>().LongBrake();
            Fire(1);
            Assert.True(car.react);
            Run("wait 7");
            Assert.Equal(AIStates.run, driver.aiState);
            Assert.Null(driver.transform.parent);

            AIVehicle other = Object.FindObjectsOfType<AIVehicle>().First(v => v != car && v.vehicleStatus == VehicleStatus.AI);
            Transform seat = other.GetComponent<CarComponents>() ? other.GetComponent<CarComponents>().sitPoint[0] : other.GetComponent<BikeComponents>().sitPoint;
            AIManager rider = seat.GetComponentInChildren<AIManager>();
            Player.position = other.GetComponent<CarComponents>() ? other.GetComponent<CarComponents>().doors[0].exit.position : other.GetComponent<BikeComponents>().leftHandleTrigger.position;
            Run("wait 0.1", "call GameManager.GetInOut 0", "wait 4");
            Assert.Same(seat, Player.parent);
            Assert.Null(rider.transform.parent);
            Assert.NotEqual(AIStates.inCar, rider.aiState);
        }

        [Fact]
        public void GetInAndOutShareOneCooldownAndNeedAVehicleAtHand()
        {
            LoadCity();
            Run("call CreateAI.CreateObjects False", "call GameManager.GetInOut 0", "wait 0.1");
            Assert.False(GameManager.driving);
            Run("wait 3", "goto OurCarExit0", "call GameManager.GetInOut 0", "wait 2", "call GameManager.GetInOut 1", "wait 0.5");
            Assert.Equal(CharState.car, States.curState);
            Run("wait 0.6", "call GameManager.GetInOut 1", "wait 1.5", "goto HelicopterExit", "call GameManager.GetInOut 2", "wait 0.5");
            Assert.Equal(CharState.normal, States.curState);
            Assert.False(GameManager.helicFlying);
            Run("wait 1.5", "call GameManager.GetInOut 2", "wait 1.5");
            Assert.NotNull(Player.root.GetComponent<HelicopterController>());
        }

        [Fact]
        public void DamageSmokesThenWrecksOnceAndKillsThePlayerInside()
        {
            PlayerPrefs.SetInt("Tank", 1);
            LoadCity();
            States.godMod = true;
            Run("call CreateAI.CreateObjects False", "goto OurCarExit0", "call GameManager.GetInOut 0", "wait 1.5");
            AIVehicle car = Player.root.GetComponent<AIVehicle>();
            AIVehicle bike = Vehicle("Bike");
            car.transform.position = bike.transform.position + new Vector3(0, 0, 20);
            car.transform.rotation = Quaternion.Euler(0, 180, 0);
            Run("call GameManager.VehicleAccelForward 1", "wait 3.5", "call GameManager.VehicleAccelForward 0");
            Assert.Equal(85, car.mHealth);
            Assert.Equal(85, bike.mHealth);
            car.GetComponent<VehicleHit>().HitVehicle(55, null, false, false);
            Assert.False(car.smokeParticle.activeSelf);
            car.GetComponent<VehicleHit>().HitVehicle(1, null, false, false);
            Assert.True(car.smokeParticle.activeSelf);
            car.GetComponent<VehicleHit>().HitVehicle(29, null, false, false);
            car.GetComponent<VehicleHit>().HitVehicle(29, null, false, false);
            Assert.Single(Object.FindObjectsOfType<DestroyGameObject>(), d => d.name == "OurCarWreck(Clone)");
            Assert.True(States.states.isDead);
            Run("wait 8");
            Assert.Equal(CharState.normal, States.curState);
            Assert.NotNull(Vehicle("OurCar(Clone)"));

            Run("goto TankExit", "call GameManager.GetInOut 4", "wait 1.5");
            Tank tank = Player.root.GetComponent<Tank>();
            tank.HitVehicle(8000);
            Assert.True(tank.smokeParticle.activeSelf);
            tank.HitVehicle(2000);
            Assert.Same(tank.destrBody.transform, Player.parent);
            Assert.True(States.states.isDead);
            Run("wait 8");
            Assert.Null(Player.parent);
            Assert.Equal(0, StandIn.Engine.ExceptionCount);
        }

        [Fact]
        public void DashboardShowsNeutralGearsAndReverse()
        {
            LoadCity();
            Run("call CreateAI.CreateObjects False", "goto OurCarExit0", "call GameManager.GetInOut 0", "wait 1.5");
            Assert.Contains("Gear text=\"N\"", Run("show Gear"));
            Assert.Contains("Gear text=\"R\"", Run("call GameManager.VehicleAccelBack 1", "wait 1", "call GameManager.VehicleAccelBack 0", "show Gear"));
            Assert.Contains("Gear text=\"1\"", Run("call GameManager.VehicleAccelForward 1", "wait 1", "call GameManager.VehicleAccelForward 0", "wait 0.5", "show Gear"));

            Player.root.GetComponent<VehicleControl>().automaticGear = false;
            Assert.Contains("Gear text=\"N\"", Run("wait 0.1", "show Gear"));
            string[] shifts = new string[6];
            for (int i = 0; i < 6; i++)
                shifts[i] = Run("call GameManager.VehicleShift True", "wait 0.1", "call GameManager.VehicleShift False", "wait 0.1", "show Gear").Split('"')[1];
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "R" }, shifts);
        }
    }
}
