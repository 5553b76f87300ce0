using System.Collections.Generic;
using System.Linq;
using MyTPS;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CityTests : GameTest
    {
        static AIManager[] People(bool police = false)
        {
            return Object.FindObjectsOfType<AIManager>().Where(a => a.policeAI == police).ToArray();
        }

        static Transform Player { get { return GameObject.FindGameObjectWithTag("GG").transform; } }

        void Fire(int weaponId)
        {
            Run("call PlayerManager.TakeWeapon " + weaponId + " 2 true", "wait 0.1", "call WeaponUIButton.Click @Weapon" + weaponId,
                "wait 0.5", "button Fire down", "wait 1", "button Fire up");
        }

        [Fact]
        public void PedestriansAppearOutOfViewWalkAndFleeShots()
        {
            LoadCity();
            HashSet<AIManager> seen = new HashSet<AIManager>();
            for (int i = 0; i < 80; i++)
            {
                Run("wait 0.1");
                foreach (AIManager a in People())
                    if (seen.Add(a)) Assert.False(a.GetComponent<DestroyGameObject>().myBody.isVisible, a.name + " appeared in view");
            }
            Assert.True(seen.Count >= 3);
            Vector3 before = seen.First().transform.position;
            Run("wait 1");
            Assert.Equal(AIStates.walk, seen.First().aiState);
            Assert.NotEqual(before, seen.First().transform.position);

            List<AIManager> near = People().Where(a => Vector3.Distance(a.transform.position, Player.position) < 25).ToList();
            Assert.NotEmpty(near);
            Fire(1);
            Assert.All(near, a => Assert.Contains(a.aiState, new[] { AIStates.run, AIStates.shoot }));
        }

        [Fact]
        public void KillingAPedestrianRaisesAStarAndPoliceComeShooting()
        {
            LoadCity();
            Run("wait 6");
            AIManager victim = People()[0];
            victim.transform.position = Player.position + new Vector3(0, 0, 10);
            Fire(15);
            Assert.True(victim.states.states.isDead);
            Assert.NotNull(GameObject.Find("Money(Clone)"));
            Assert.Equal(1, PoliceManager.inst.stars);

            Run("wait 10");
            Assert.Contains(People(true), a => a.aiState == AIStates.shoot && a.target == Player);
            Assert.True(PlayerManager.inst.player.curHealth < 100);
        }

        [Fact]
        public void MinimapShowsPoliceAndIconsAndTheArrowPointsAtATarget()
        {
            LoadCity();
            Run("call CreateAI.CreateObjects True", "call PoliceManager.PlusStar 1", "wait 8");
            Minimap map = Find<Minimap>();
            Transform officer = Assert.Single(map.police);
            Transform circle = map.transform.Cast<Transform>().Single(t => t.name == "PoliceRadius(Clone)");
            Assert.True(Vector3.Distance(new Vector3(officer.position.x, -90, officer.position.z), circle.position) < 0.01f);
            SpriteRenderer light = circle.GetComponentInChildren<SpriteRenderer>();
            Color was = light.color;
            Run("wait 0.5");
            Assert.NotEqual(was, light.color);

            // ATM0 is 18 m away and drawn in place; ATM1, 63 m away, is pinned on the 46 m ring.
            Transform near = GameObject.Find("ATM0").transform, far = GameObject.Find("ATM1").transform;
            Transform[] icons = map.transform.Cast<Transform>().Where(t => t.name == "ATMIcon(Clone)").ToArray();
            Assert.Contains(icons, i => Vector3.Distance(i.position, new Vector3(near.position.x, -90, near.position.z)) < 0.01f);
            Vector3 pinned = new Vector3(Player.position.x, -80, Player.position.z) + 46 * (far.position - Player.position).normalized;
            Assert.Contains(icons, i => Vector3.Distance(i.position, pinned) < 0.01f);

            NavigationArrow.inst.RotateOnOff(far, true);
            Run("wait 0.1");
            Transform arrow = NavigationArrow.inst.arrow;
            Assert.True(Vector3.Angle(arrow.forward, far.position - arrow.position) < 0.5f);
            Assert.Equal(Vector3.Distance(far.position, arrow.position).ToString("00") + " m", NavigationArrow.inst.meter.GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void DayTurnsToNightWhileThingsFlyOver()
        {
            LoadCity();
            // A day of 45 s instead of 900: dusk (hour 20, eight hours after the noon start) at 15 s.
            SkyCycle sky = Find<SkyCycle>();
            sky.secondsPerMinute = 0.03125f;
            Run("call CreateAI.CreateObjects False", "wait 13");
            Assert.True(sky.sunTilt.gameObject.activeSelf);
            Assert.False(sky.stars.activeSelf);
            Run("wait 2");
            Assert.False(sky.sunTilt.gameObject.activeSelf);
            Assert.True(sky.moonTilt.gameObject.activeSelf);
            Assert.True(sky.stars.activeSelf);
            Assert.Contains(Find<ShitInAir>().objs, o => o.flying && o.obj.activeSelf);
        }

        [Fact]
        public void StarLevelsSetCapsAndSendSwatThenSoldiers()
        {
            LoadCity();
            PlayerManager.inst.player.godMod = true;
            Run("call CreateAI.CreateObjects True", "call PoliceManager.PlusStar 2");
            PoliceManager pm = PoliceManager.inst;
            Assert.Equal(new[] { 4, 1, 10, 4 }, new[] { pm.maxPolice, pm.maxPoliceCars, GameManager.instance.maxHumans, GameManager.instance.maxVehicles });

            Run("call PoliceManager.PlusStar 1", "wait 10");
            Assert.Equal(new[] { 3, 5, 5, 0 }, new[] { pm.stars, pm.maxPolice, GameManager.instance.maxHumans, GameManager.instance.maxVehicles });
            Assert.Contains(People(true), a => a.name == "SWAT(Clone)" && a.hashPolice == 2);

            // A wrecked ATM at three stars adds two: the wanted level stops at the last star.
            Run("call PoliceManager.PlusStar 2", "wait 12");
            Assert.Equal(new[] { 4, 6, 0 }, new[] { pm.stars, pm.maxPolice, GameManager.instance.maxHumans });
            Assert.Contains(People(true), a => a.name == "Soldier(Clone)" && a.hashPolice == 3);
            Assert.InRange(People(true).Length, 1, pm.maxPolice);
            Assert.Equal(0, StandIn.Engine.ExceptionCount);
        }

        [Fact]
        public void UnseenStarsFallOneAtATimeAndRestoreTheCaps()
        {
            LoadCity();
            Run("call CreateAI.CreateObjects False", "call PoliceManager.PlusStar 2", "wait 9.5");
            Assert.Equal(2, PoliceManager.inst.stars);
            Run("wait 1");
            Assert.Equal(1, PoliceManager.inst.stars);
            Run("wait 14");
            Assert.Equal(1, PoliceManager.inst.stars);
            Run("wait 1.5");
            Assert.Equal(0, PoliceManager.inst.stars);
            Assert.Equal(new[] { 20, 7 }, new[] { GameManager.instance.maxHumans, GameManager.instance.maxVehicles });
        }

        [Fact]
        public void FarWalkersComeBackNearUnlessWantedThenGoToThePool()
        {
            LoadCity();
            Run("wait 10", "call CreateAI.CreateObjects False");
            AIManager[] walkers = People();
            walkers[0].transform.position = Player.position - new Vector3(0, 0, 140);
            walkers[1].transform.position = Player.position - new Vector3(0, 0, 170);
            Run("wait 0.5");
            Assert.True(Vector3.Distance(walkers[0].transform.position, Player.position) > 130);
            Assert.True(walkers[1].gameObject.activeSelf);
            Assert.InRange(Vector3.Distance(walkers[1].transform.position, Player.position), 0, 61);

            int humans = GameManager.instance.currentHumans;
            walkers[2].transform.position = Player.position - new Vector3(0, 0, 170);
            Run("call PoliceManager.PlusStar 1", "wait 0.5");
            Assert.False(walkers[2].gameObject.activeSelf);
            Assert.Equal(humans - 1, GameManager.instance.currentHumans);
        }
    }
}
