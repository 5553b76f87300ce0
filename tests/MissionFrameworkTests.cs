using MyTPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MissionFrameworkTests : GameTest
    {
        static Transform Stop { get { return MissionController.inst.stopPlace.transform; } }
        static int Money { get { return PlayerManager.inst.money; } }

        // Gets into the taxi or the van at its door and starts its job.
        void StartJob(string car)
        {
            LoadCity();
            Run("goto " + car + "Exit0", "wait 0.2", "call GameManager.GetInOut 0", "wait 2");
            Assert.True(MissionController.inst.btnStartMission.activeSelf);
            Run("call MissionController.StartMission", "wait 1");
        }

        // Drives the car into the stop place and presses the action button it shows.
        void StopAndAct(string car)
        {
            GameObject.Find(car).transform.position = Stop.position;
            Run("wait 0.5");
            Assert.True(MissionController.inst.btnAction.activeSelf);
            Run("call MissionController.OnBtnAction");
        }

        [Fact]
        public void TaxiPicksThePassengerUpAndPaysTheDistanceToTheDropOff()
        {
            // Traffic set to more cars than the pool holds, so the taxi is surely taken out again.
            PlayerPrefs.SetInt("TrV", 12);
            StartJob("Taxi");
            MissionTaxi job = Find<MissionTaxi>();
            GameObject passenger = job.passenger;
            Assert.Equal(AIStates.taxi, passenger.GetComponent<AIManager>().aiState);
            int before = Money;
            Vector3 pickUp = Stop.position;
            StopAndAct("Taxi");
            Run("wait 12");
            Assert.Equal("Taxi", passenger.transform.root.name);
            Vector3 dropOff = Stop.position;
            StopAndAct("Taxi");
            Run("wait 1");
            Assert.Equal(before + (int)Vector3.Distance(pickUp, dropOff), Money);
            Assert.False(Stop.gameObject.activeSelf);
            Run("wait 5");
            Assert.Null(passenger.transform.parent);
            Assert.Equal(AIStates.walkAway, passenger.GetComponent<AIManager>().aiState);

            // After a death the taxi comes back in the traffic, and its door offers the job again.
            Run("call GameManager.GetInOut 1", "wait 2", "call StatesManager.ExplosionHit 300 false true @Player", "wait 3", "call PlayerManager.StopDeath", "wait 15");
            for (int i = 0; i < 60 && GameObject.Find("Taxi") == null; i++) Run("wait 1");
            Assert.Equal(VehicleStatus.AI, GameObject.Find("Taxi").GetComponent<AIVehicle>().vehicleStatus);
            Run("goto TaxiExit0", "wait 0.2", "call GameManager.GetInOut 0", "wait 4");
            Assert.True(MissionController.inst.btnStartMission.activeSelf);
            Assert.Contains("taxi_start", Run("call MissionController.StartMission"));
        }

        [Fact]
        public void CargoIsLoadedAndPaidByTheDistanceToTheDropOff()
        {
            StartJob("CargoVan");
            MissionCargo job = Find<MissionCargo>();
            GameObject box = job.cargo;
            int before = Money;
            Vector3 pickUp = Stop.position;
            StopAndAct("CargoVan");
            Assert.False(box.activeSelf);
            Run("wait 1");
            Vector3 dropOff = Stop.position;
            StopAndAct("CargoVan");
            Run("wait 1");
            Assert.Equal(before + (int)Vector3.Distance(pickUp, dropOff), Money);
            Assert.True(box == null);
        }

        // A dead or frightened passenger fails the taxi job.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DeadOrScaredPassengerFailsTheTaxiJob(bool kill)
        {
            StartJob("Taxi");
            GameObject passenger = Find<MissionTaxi>().passenger;
            if (kill) passenger.GetComponent<StatesManager>().ExplosionHit(500, false);
            else passenger.GetComponent<AIManager>().Run();
            Run("wait 0.5");
            Assert.False(MissionController.inst.missionInProgress);
            Assert.False(Stop.gameObject.activeSelf);
        }

        // A car that hits the box fails the cargo job; the 30 s wait that follows holds for the taxi.
        [Fact]
        public void BrokenBoxFailsTheCargoJobAndTheTaxiWaits30s()
        {
            StartJob("CargoVan");
            GameObject.Find("Taxi").transform.position = Find<MissionCargo>().cargo.transform.position;
            Run("wait 0.5");
            Assert.False(MissionController.inst.missionInProgress);
            Assert.False(Stop.gameObject.activeSelf);

            Run("call GameManager.GetInOut 1", "wait 3", "goto TaxiExit0", "wait 0.2", "call GameManager.GetInOut 0", "wait 2");
            Assert.StartsWith("0:2", MissionController.inst.timerObj.GetComponent<Text>().text);
            Assert.False(MissionController.inst.btnStartMission.activeSelf);
            Run("wait 24", "call GameManager.GetInOut 1", "wait 3.5", "call GameManager.GetInOut 0", "wait 2");
            Assert.True(MissionController.inst.btnStartMission.activeSelf);
        }

        static bool Talking { get { return DialogeSystem.inst.dialogeUI.gameObject.activeSelf; } }
        static Mission Site { get { return GameObject.Find("SiteCarPoints0").GetComponentInChildren<Mission>(); } }

        // Drives into the CarPoints site, which takes no one on foot, and taps through its two pages.
        void TakeCarPoints()
        {
            LoadCity();
            Run("goto SiteCarPoints0", "wait 1");
            Assert.False(Talking);
            Run("goto OurCarExit0", "wait 0.2", "call GameManager.GetInOut 0", "wait 1.5");
            PlayerManager.inst.player.transform.root.position = Site.transform.position;
            Run("wait 1");
            Assert.True(Talking);
            for (int i = 0; i < 4; i++) Run("call DialogeSystem.TouchScreen", "wait 3");
            Assert.False(Talking);
            Assert.True(RepeatMissionManager.inst.missionOn);
            Assert.Equal("CarPointsCar(Clone)", PlayerManager.inst.player.transform.root.name);
        }

        [Fact]
        public void SiteTalksThenRunsItsMissionWhichPaysAndLocksTheSite()
        {
            using (new LocalProxy())
            {
                Run("call ScreenFader.Accept", "wait 10");
                TakeCarPoints();
                // Won three times, each with the double-money ad watched: the networks take turns.
                foreach (string network in new[] { "AdColony", "Chartboost", "UnityAds" })
                {
                    if (network != "AdColony") Run("call RepeatMissionManager.StartMission CarPoints 0", "wait 3");
                    int before = Money;
                    foreach (GameObject point in RepeatMissionManager.inst.missions_CarPoints[0].carpoints_points)
                    {
                        Run("wait 3");
                        Assert.True(point.activeSelf);
                        PlayerManager.inst.player.transform.root.position = point.transform.position;
                    }
                    for (int i = 0; i < 50 && !PlayerManager.inst.panelAD.activeSelf; i++) Run("wait 0.1");
                    Assert.Contains(network + ": ", Run("click WatchDouble", "wait 10"));
                    Assert.Equal(before + 1000, Money);
                }
            }
            Assert.Contains("mis_CarPoints_end", Output);
            Assert.False(RepeatMissionManager.inst.missionOn);
            Assert.True(Vector3.Distance(new Vector3(-50, 0, 30), PlayerManager.inst.player.transform.position) < 0.1f);
            Assert.Null(PlayerManager.inst.player.transform.parent);
            Assert.True(Site.cantTake);
            Assert.Equal(1, Time.timeScale);
        }

        // Wrecking the car to steal fails the theft at once: retry starts it again with a new car,
        // refuse puts the player on foot at its end point.
        [Fact]
        public void FailedMissionOffersRetryWhichRestartsItAndRefuseWhichEndsIt()
        {
            LoadCity();
            Run("call RepeatMissionManager.StartMission CarTheftOnPoint 0", "wait 3");
            CarSafe car = Find<CarSafe>();
            car.GetComponent<AIVehicle>().HitVehicle(999, PlayerManager.inst.player.transform, true);
            Run("wait 3");
            Assert.Equal("Mission\nFailed", PlayerManager.inst.massiveText.GetComponent<Text>().text);
            Assert.True(PlayerManager.inst.repeatPanel.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Run("call PlayerManager.RepeatMis", "wait 6");
            Assert.True(RepeatMissionManager.inst.missionOn);
            CarSafe again = Find<CarSafe>();
            Assert.True(again != null && again != car);
            again.GetComponent<AIVehicle>().HitVehicle(999, PlayerManager.inst.player.transform, true);
            Run("wait 3", "call PlayerManager.StopDeath", "wait 4");
            Assert.False(RepeatMissionManager.inst.missionOn);
            Assert.True(Vector3.Distance(new Vector3(-300, 0, -125), PlayerManager.inst.player.transform.position) < 0.1f);
            Assert.Null(PlayerManager.inst.player.transform.parent);
            Assert.Equal(1, Time.timeScale);

            // A site open to the wanted, with no talk, starts its mission as soon as it is entered.
            Mission site = GameObject.Find("SiteCarTheftOnPoint0").GetComponentInChildren<Mission>();
            site.withStars = true;
            site.dialoge = null;
            Run("goto SiteCarTheftOnPoint0", "wait 3");
            Assert.True(RepeatMissionManager.inst.missionOn);
        }

        // A won site stays shut 120 s, whatever else is won meanwhile; the shooting range shuts the
        // room that was won instead of its site.
        [Fact]
        public void WonSiteAndRangeRoomStayLocked120sAndNothingElse()
        {
            LoadCity();
            GameObject range = GameObject.Find("SiteShootingRange3");
            MissionDialogManager.ShootingUI[] rooms = Find<MissionDialogManager>().rooms;
            Run("wait 0.1", "call GameManager.OnMissions ShootingRange 1", "call GameManager.OnMissions CarPoints 0");
            Assert.True(rooms[0].btn.interactable);
            Assert.False(rooms[1].btn.interactable);
            Run("call GameManager.OnMissions ShootingRange 0", "wait 1", "goto SiteCarPoints0", "wait 1");
            Assert.True(Site.cantTake);
            Assert.False(Talking);
            Assert.False(range.GetComponentInChildren<Mission>().cantTake);
            Run("wait 117");
            Assert.True(Site.cantTake);
            Assert.False(rooms[0].btn.interactable);
            Run("wait 2");
            Assert.False(Site.cantTake);
            Assert.True(rooms[0].btn.interactable && rooms[1].btn.interactable);
        }
    }
}
