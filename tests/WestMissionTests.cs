using System.Globalization;
using System.Linq;
using MyTPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class WestMissionTests : GameTest
    {
        static StatesManager Player { get { return PlayerManager.inst.player; } }
        static RepeatMissionManager Missions { get { return RepeatMissionManager.inst; } }
        static string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }
        static string Message { get { return PlayerManager.inst.message.GetComponentInChildren<Text>().text; } }

        // Steers the car the player sits in to a point, as a driver does with the wheel and pedals.
        void DriveTo(Vector3 to)
        {
            Transform car = Player.transform.root;
            for (int i = 0; i < 400 && Missions.missionOn && Time.timeScale > 0; i++)
            {
                Vector3 d = car.InverseTransformPoint(to);
                if (new Vector2(d.x, d.z).magnitude < 2) break;
                Run("call GameManager.VehicleSteer " + F(Mathf.Clamp(Mathf.Atan2(d.x, d.z) * 2, -1, 1)),
                    "call GameManager.VehicleAccelForward " + (car.GetComponent<AIVehicle>().vehicleSpeed < 40 ? "1" : "0"), "wait 0.1");
            }
            Run("call GameManager.VehicleAccelForward 0", "call GameManager.VehicleSteer 0");
        }

        // One tenth of a second of turning the sights onto a point with the look pad.
        void Aim(Vector3 at)
        {
            Transform cam = Object.FindObjectOfType<CameraHandler>().camObst;
            Vector3 d = at - cam.position;
            float yaw = Mathf.DeltaAngle(cam.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
            float pitch = (Mathf.Asin(d.normalized.y) - Mathf.Asin(cam.forward.y)) * Mathf.Rad2Deg;
            Run("axis CNMouseX " + F(2 * yaw), "axis CNMouseY " + F(2 * pitch), "wait 0.1");
            if (Player.curWeapon.curAmmo == 0) Run("button Reload down", "wait 0.1", "button Reload up", "wait 1.5");
        }

        // Fires at the man, keeping the sights on him, until he is down.
        void ShootDown(StatesManager man)
        {
            Run("button Fire down");
            for (int i = 0; i < 150 && !man.states.isDead && !Player.states.isDead; i++) Aim(man.GetComponent<Collider>().bounds.center);
            Run("axis CNMouseX 0", "axis CNMouseY 0", "button Fire up");
        }

        // Fights back whoever is shooting at the player.
        void Defend()
        {
            foreach (AIManager a in Object.FindObjectsOfType<AIManager>().Where(a => a.target == Player.transform && !a.states.states.isDead).ToArray())
                ShootDown(a.states);
        }

        static void At(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString()); }

        void Arm(int weaponId)
        {
            PlayerPrefs.SetInt("Weap" + weaponId, 1);
            PlayerPrefs.SetInt("Ammo" + weaponId, 300);
            LoadCity();
            Run("call WeaponUIButton.Click @Weapon" + weaponId);
        }

        [Fact]
        public void CarPointsClockGainsTenSecondsAPointAndFailsAtZero()
        {
            LoadCity();
            Run("call RepeatMissionManager.StartMission CarPoints 0", "wait 3");
            Assert.Equal("Time is limited, let's go!", Message);
            float left = Missions.timer, at = Time.time;
            DriveTo(Missions.missions_CarPoints[0].carpoints_points[0].transform.position);
            Assert.Equal(left - (Time.time - at) + 10, Missions.timer, 1);
            Run("wait 1");
            Assert.Equal("New point, let's go!", Message);
            Run("wait " + F(Missions.timer + 0.5f));
            Assert.Equal("Mission\nFailed", PlayerManager.inst.massiveText.GetComponent<Text>().text);
            Run("wait 3");
            Assert.True(PlayerManager.inst.repeatPanel.activeSelf);
        }

        [Fact]
        public void CarTheftOnPointTakesTheKeyFromAGuardAndTheCarToTheGarage()
        {
            Arm(11);
            Run("call RepeatMissionManager.StartMission CarTheftOnPoint 0", "wait 3", "goto GuardedCarExit0", "wait 0.2");
            Assert.False(GameManager.instance.getInVehicle.activeSelf);
            Run("goto CarTheft0Start");
            foreach (AIManager guard in Object.FindObjectsOfType<AIManager>().Where(a => a.name == "Guard(Clone)").ToArray()) ShootDown(guard.states);
            Run("wait 1", "goto CarKey(Clone)", "wait 0.5", "goto GuardedCarExit0", "wait 0.2", "call GameManager.GetInOut 0", "wait 3");
            Assert.Same(Object.FindObjectOfType<CarSafe>().transform, Player.transform.root);
            Assert.Same(Missions.missions_CarTheft[0].cartheft_door.transform, NavigationArrow.inst.target);
            Vector3 garage = GameObject.Find("CarTheft0Garage").transform.position;
            DriveTo(garage + new Vector3(0, 0, -5));
            Assert.False(Missions.missions_CarTheft[0].cartheft_boxGate.activeSelf);
            DriveTo(garage + new Vector3(0, 0, 6));
            Run("wait 9");
            Assert.Contains("mis_CarTheftOnPoint_end", Output);
            Assert.Equal(1000, PlayerPrefs.GetInt("money"));
            Assert.True(Missions.missions_CarTheft[0].cartheft_boxGate.activeSelf);
        }

        [Fact]
        public void CarTheftUnderwayPullsTheOwnerOutAndDeliversHisCar()
        {
            LoadCity();
            Run("call RepeatMissionManager.StartMission CarTheftUnderway 0", "wait 3", "goto RunningCarExit0", "wait 0.2", "call GameManager.GetInOut 0", "wait 5");
            Assert.Equal("RunningCar(Clone)", Player.transform.root.name);
            Assert.NotNull(GameObject.Find("Owner(Clone)"));
            Vector3 garage = GameObject.Find("CarTheftWay0Garage").transform.position;
            foreach (float z in new[] { -12f, -5f, 6f }) DriveTo(garage + new Vector3(0, 0, z));
            Run("wait 9");
            Assert.Contains("mis_CarTheftUnderway_end", Output);
            Assert.Equal(1200, PlayerPrefs.GetInt("money"));
        }

        void EnterRange()
        {
            Run("goto SiteShootingRange3", "wait 1");
            for (int i = 0; i < 4; i++) Run("call DialogeSystem.TouchScreen", "wait 1");
        }

        [Fact]
        public void ShootingRangePaysByTheShareOfBoardsHit()
        {
            CityWithAds(); // offline: no doubling is offered
            EnterRange();
            Run("call MissionDialogManager.StartMission 1", "wait 5");
            Assert.Equal("Take AK-47 and get ready", Message);
            Run("click Weapon11", "call WeaponUIButton.Click @Weapon11", "wait 5", "button Fire down");
            for (int i = 0; i < 20; i++)
            {
                Run("wait 1");
                if (Player.curWeapon.curAmmo == 0) Run("button Reload down", "wait 0.1", "button Reload up");
            }
            Run("button Fire up", "wait 12");
            int hits = Missions.hits, paid = hits >= 5 ? 500 : hits >= 3 ? 333 : 166;
            Assert.InRange(hits, 1, 6);
            Assert.Equal(paid, PlayerPrefs.GetInt("money"));
            At(new Vector3(-140, 0, -54), Player.transform.position);

            // The room just shot is locked; an idle run in another pays a third.
            Assert.False(Object.FindObjectOfType<MissionDialogManager>().rooms[1].btn.interactable);
            EnterRange();
            Run("call MissionDialogManager.StartMission 0", "wait 6", "click Weapon1", "wait 40");
            Assert.Equal(0, Missions.hits);
            Assert.Equal(paid + 100, PlayerPrefs.GetInt("money"));
        }

        [Fact]
        public void RefusingTheRangeAfterDeathLeavesThePlayerAtItsEnd()
        {
            LoadCity();
            Run("call MissionDialogManager.StartMission 2", "wait 4", "call StatesManager.ExplosionHit 300 false true @Player", "wait 3");
            Assert.True(PlayerManager.inst.repeatPanel.activeSelf);
            Run("call PlayerManager.StopDeath", "wait 3");
            At(new Vector3(-140, 0, -54), Player.transform.position);
            Assert.NotNull(GameObject.Find("OurCar(Clone)"));
            At(new Vector3(-146, 0, -54), GameObject.Find("OurCar(Clone)").transform.position);
        }

        [Fact]
        public void KillingBanditsEndsWhenEveryBanditIsDead()
        {
            PlayerPrefs.SetInt("armor", 100);
            Arm(11);
            Run("call RepeatMissionManager.StartMission KillingBandits 0", "wait 3");
            for (int i = 0; i < 40 && Missions.missionOn && !Player.states.isDead; i++)
            {
                foreach (Bandit b in Object.FindObjectsOfType<Bandit>()) ShootDown(b.GetComponent<StatesManager>());
                Run("wait 0.5");
            }
            Run("wait 9");
            Assert.Contains("mis_KillingBandits_end", Output);
            Assert.Equal(new[] { 5, 5 }, new[] { Missions.hits, Missions.counter });
            Assert.Equal(1500, PlayerPrefs.GetInt("money"));
            Assert.Equal(0, StandIn.Engine.ExceptionCount);
        }

        [Fact]
        public void RPGPaysAHundredForEachCarBlownUp()
        {
            PlayerPrefs.SetInt("armor", 100);
            LoadCity();
            Run("call RepeatMissionManager.StartMission RPG 0", "wait 5", "click Weapon18", "call WeaponUIButton.Click @Weapon18", "wait 0.5");
            for (int i = 0; i < 600 && Missions.missionOn && !Player.states.isDead; i++)
            {
                Defend();
                bool inSights = Object.FindObjectsOfType<CarRPGMove>().Any(c => Mathf.Abs(c.transform.position.x + 400) < 2);
                Run("button Fire " + (inSights ? "down" : "up"));
                Aim(new Vector3(-400, 1, -236));
            }
            Run("wait 9");
            Assert.Contains("mis_RPG_end", Output);
            Assert.Equal(4, Missions.counter);
            Assert.InRange(Missions.hits, 1, 4);
            Assert.Equal(100 * Missions.hits, PlayerPrefs.GetInt("money"));

            // Refused after a death: the convoy cleared with the city leaves nothing in the pools
            // that the passers-by are spawned from.
            Run("call RepeatMissionManager.StartMission RPG 0", "wait 5", "click Weapon18", "call WeaponUIButton.Click @Weapon18", "wait 2",
                "call StatesManager.ExplosionHit 300 false true @Player", "wait 3", "call PlayerManager.StopDeath", "wait 10");
            Assert.False(Missions.missionOn);
            Assert.True(GameManager.instance.currentHumans > 0);
            Assert.Equal(0, StandIn.Engine.ExceptionCount);
        }
    }
}
