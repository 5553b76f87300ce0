using MyTPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The missions east of the city started at their sites: each run to its pay, then the rules and
    // failures they rest on.
    public class EastMissionTests : GameTest
    {
        static StatesManager Player { get { return PlayerManager.inst.player; } }
        static RepeatMissionManager Missions { get { return RepeatMissionManager.inst; } }
        static string Text(string name) { return GameObject.Find(name).GetComponentInChildren<Text>().text; }
        static int Saved { get { return PlayerPrefs.GetInt("money"); } }

        // Walks into the site, taps through its two pages and, for a warning mission, accepts.
        void StartAt(string site, bool warning = false)
        {
            LoadCity();
            Run("goto Site" + site, "wait 1");
            for (int i = 0; i < 4; i++) Run("call DialogeSystem.TouchScreen", "wait 0.2");
            Run("wait 1");
            if (warning) Run("call MissionDialogManager.StartWarningMission");
            Run("wait 4");
        }

        [Fact]
        public void SniperPaysAHundredForTheManShotAndNothingForThoseWhoGetAway()
        {
            StartAt("Sniper0");
            Assert.Equal(new Vector3(400, 0, 0), Player.transform.position);
            Run("click Weapon15", "call WeaponUIButton.Click @Weapon15", "wait 1", "button Fire down", "wait 2", "button Fire up", "wait 30");
            Assert.Equal(1, Missions.hits);
            Assert.Equal(3, Missions.counter);
            Run("wait 10");
            Assert.Equal(100, Saved);
            Assert.Equal(new Vector3(110, 0, -20), Player.transform.position);
        }

        [Fact]
        public void HeliPointsPaysOnceTheHelicopterHasFlownThroughEachPointInTurn()
        {
            StartAt("HeliPoints0");
            Assert.Equal("Higher and higher, let's go!", Text("Message"));
            Run("axis Vertical 1", "axis CNMouseY 1", "wait 2.5");
            Assert.Equal("New point, let's go!", Text("Message"));
            Run("wait 4", "axis Vertical 0", "axis CNMouseY 0", "wait 8");
            Assert.Equal(700, Saved);
            Assert.Equal(CharState.normal, Player.curState);
        }

        // Backs the truck onto the place before the trailer, which then hangs on its hitch.
        Transform Hitch()
        {
            StartAt("Trailer0");
            Run("call GameManager.GetInOut 0", "wait 2", "call GameManager.VehicleAccelBack 1", "wait 2.5", "call GameManager.VehicleAccelBack 0", "wait 1");
            Assert.Equal("Deliver the trailer to point", Text("Message"));
            return GameObject.Find("PointTrailer").transform;
        }

        [Fact]
        public void TrailerHitchedAtTheDepotAndLeftAtTheYardPays()
        {
            Transform trailer = Hitch();
            Assert.Equal("Truck(Clone)", trailer.parent.name);
            Run("call GameManager.VehicleAccelForward 1", "wait 9", "call GameManager.VehicleAccelForward 0");
            Assert.Null(trailer.parent);
            Run("wait 8");
            Assert.Equal(900, Saved);
        }

        [Fact]
        public void LosingTheHitchedTrailerFailsTheMission()
        {
            Object.Destroy(Hitch().gameObject);
            Run("wait 1");
            Assert.Equal("Mission\nFailed", Text("MassiveText"));
            Assert.Contains("mis_Trailer_start", Output);
        }

        [Fact]
        public void CarmageddonCountsEachPersonRunDownAsASecondMoreAnd30PayAndFailsCleanlyByDeath()
        {
            StartAt("Carmageddon0", true);
            Transform car = Player.transform.root;
            ArenaPeople victim = System.Array.Find(Object.FindObjectsOfType<ArenaPeople>(), a => a.gameObject.activeInHierarchy);
            victim.transform.position = car.position + new Vector3(0, 0, 20);
            victim.points.Clear();
            victim.points.Add(car);
            float clock = Missions.timer;
            Run("call GameManager.VehicleAccelForward 1", "wait 3", "call GameManager.VehicleAccelForward 0", "wait 0.1");
            Assert.Equal(1, Missions.counter);
            Assert.Equal(clock - 2.1f, Missions.timer, 1);
            Assert.Equal("Hits: 01", Text("Hits"));

            // A wrecked bandit car is replaced; a repair kit on the track mends the player's car.
            ArenaCar bandit = Find<ArenaCar>();
            bandit.GetComponent<VehicleHit>().HitVehicle(1000, null, true, false);
            Run("wait 30");
            Assert.Equal(3, Object.FindObjectsOfType<ArenaCar>().Length);
            AIVehicle own = car.GetComponent<AIVehicle>();
            own.mHealth = 50;
            car.position = GameObject.Find("CarHeal(Clone)").transform.position;
            Run("wait 0.1");
            Assert.True(own.mHealth >= 250);
            Assert.Null(GameObject.Find("CarHeal(Clone)"));

            Missions.timer = 1;
            Run("wait 8");
            Assert.Equal(30 * Missions.counter, Saved);
            Assert.False(Missions.arenaTimer.activeSelf);

            // Failed by death just after a body went out of sight, then refused: no newcomer is
            // spawned from the emptied arena.
            Run("call RepeatMissionManager.StartMission Carmageddon 0", "wait 4");
            victim = System.Array.Find(Object.FindObjectsOfType<ArenaPeople>(), a => a.gameObject.activeInHierarchy);
            victim.GetComponent<StatesManager>().ExplosionHit(300, true);
            victim.transform.position = Player.transform.root.position - Player.transform.root.forward * 30;
            Run("wait 0.1", "call StatesManager.ExplosionHit 300 false true @Player", "wait 3", "call PlayerManager.StopDeath", "wait 4");
            Assert.False(Missions.missionOn);
            Assert.Equal(0, StandIn.Engine.ExceptionCount);
        }

        [Fact]
        public void GunshipShotDownCrashesAndPays()
        {
            StartAt("BattleHelic0", true);
            Run("call WeaponUIButton.Click @Weapon11", "wait 4.5");
            global::Helicopter heli = Find<global::Helicopter>();
            Assert.True(heli.canHit);
            Assert.True(Missions.heliBar.activeSelf);
            Run("button Fire down");
            for (int i = 0; i < 8; i++) { AimCamera(heli.transform.position + Vector3.up * 1.5f); Run("wait 0.5"); }
            Run("button Fire up", "wait 3");
            Assert.False(Missions.heliBar.activeSelf);
            Assert.True(heli == null);
            Run("wait 8");
            Assert.Equal(2000, Saved);
        }

        [Fact]
        public void GunshipMinigunsKillAPlayerLeftInTheOpen()
        {
            StartAt("BattleHelic0", true);
            Run("wait 12");
            Assert.True(Player.curHealth < 100);
            Run("wait 10");
            Assert.True(Player.states.isDead);
            Assert.Contains("mis_BattleHelic_death", Output);
        }

        [Fact]
        public void TanksPaysOnceBothEnemyTanksAreDestroyed()
        {
            StartAt("Tanks0", true);
            Assert.False(GameManager.instance.outTank.activeSelf);
            Run("button FireTank down", "wait 9", "button FireTank up");
            Assert.Equal(2, Missions.counter);
            Run("wait 10");
            Assert.Equal(1500, Saved);
            Assert.True(GameManager.instance.outTank.activeSelf);
        }

        [Fact]
        public void EnemyTanksWreckAnIdleTankAndFailTheMission()
        {
            StartAt("Tanks0", true);
            Run("wait 3");
            Assert.True(Find<AITank>().GetComponent<Tank>().AimTarget(GameManager.instance.player, 0));
            Run("wait 37");
            Assert.Contains("death_in_car", Output);
            Assert.True(PlayerManager.inst.repeatPanel.activeSelf);
        }
    }
}
