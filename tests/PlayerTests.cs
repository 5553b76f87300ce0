using MyTPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayerTests : GameTest
    {
        static StatesManager Player { get { return PlayerManager.inst.player; } }
        static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

        [Fact]
        public void ContinuePlacesPlayerAtSavedPointWithProgressAndOwnCar()
        {
            PlayerPrefs.SetInt("SaveID", 1);
            PlayerPrefs.SetInt("money", 250);
            PlayerPrefs.SetInt("Weap1", 1);
            PlayerPrefs.SetInt("Ammo1", 20);
            PlayerPrefs.SetInt("Tank", 1);
            LoadCity();
            Assert.Equal(new Vector3(80, 0, 0), Player.transform.position);
            Assert.Equal("250", Text("Money"));
            Assert.True(GameObject.Find("Weapon1").activeInHierarchy);
            Assert.NotNull(GameObject.Find("OurCar(Clone)"));
            Assert.NotNull(GameObject.Find("Tank(Clone)"));
            Run("call WeaponUIButton.Click @Weapon1", "wait 0.1");
            Assert.Equal("12/8", Text("Ammo"));
        }

        [Fact]
        public void FirstPlayShowsTheIntroThenTheHud()
        {
            LoadCity(firstPlay: true);
            Assert.True(PlayerManager.inst.cinema.gameObject.activeSelf);
            Assert.False(PlayerManager.inst.groupUI.activeSelf);
            Run("wait 7");
            Assert.False(PlayerManager.inst.cinema.gameObject.activeSelf);
            Assert.True(PlayerManager.inst.groupUI.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
        }

        [Fact]
        public void WalkSprintUntilStaminaRunsOutAndCrouch()
        {
            LoadCity();
            Run("axis Vertical 1", "wait 2");
            Assert.Equal(8, Player.transform.position.z, 0);
            Run("button Run down", "wait 2");
            Assert.Equal(20, Player.transform.position.z, 0);
            Assert.True(PlayerManager.inst.sprintUI.sliderSp.value < 0.5f);
            Run("wait 2");
            Assert.False(Player.states.isRunning);
            Assert.False(PlayerManager.inst.sprintUI.canSp);
            Run("button Run up", "axis Vertical 0", "button Crouch down", "wait 0.1", "button Crouch up", "wait 0.1");
            Assert.True(Player.states.isCrouching);
            Assert.Equal(1.2f, Player.GetComponent<CapsuleCollider>().height);
        }

        [Fact]
        public void FiringUsesRoundsAndReloadRefillsFromCarried()
        {
            LoadCity();
            Run("call PlayerManager.TakeWeapon 1 2 true", "wait 0.1", "call WeaponUIButton.Click @Weapon1", "wait 0.5");
            Assert.Equal("12/12", Text("Ammo"));
            Run("button Fire down", "wait 1", "button Fire up", "wait 0.1");
            Assert.Equal("9/12", Text("Ammo"));
            Run("button Reload down", "wait 0.1", "button Reload up", "wait 2");
            Assert.Equal("12/9", Text("Ammo"));
            Run("button Fire down", "wait 4.5", "button Fire up", "wait 0.1");
            Assert.Equal("9/0", Text("Ammo"));
            Run("wait 2", "button Change down", "wait 0.1", "button Change up", "wait 0.5");
            Assert.NotEqual(1, PlayerManager.inst.player.curWeapon.w_actual.id);
        }

        // A passer-by of the pool at a point, of the given temper.
        static AIManager Man(Vector3 at, AIAgressive temper)
        {
            AIManager man = PoolerForAI.instance.TakeFromPool(PoolObjs.humans, at, Quaternion.identity).GetComponent<AIManager>();
            man.Init(null);
            man.aiAgressive = temper;
            return man;
        }

        // Punched, a puncher fights back and hurts the player until the fists down him; the flame
        // held on a passer-by burns him to death.
        [Fact]
        public void FistsDownAPuncherWhoFightsBackAndTheFlameBurnsAPasserByToDeath()
        {
            LoadCity();
            AIManager puncher = Man(new Vector3(0, 0, 1.2f), AIAgressive.puncher);
            Run("button Fire down", "wait 0.06");
            Assert.True(Player.anim.GetBool("punch"));
            Assert.True(puncher.states.curHealth < puncher.states.maxHealth);
            Run("wait 3");
            Assert.Equal(AIStates.fight, puncher.aiState);
            Assert.True(Player.curHealth < Player.maxHealth);
            Run("wait 4");
            Assert.True(puncher.states.states.isDead);

            AIManager man = Man(new Vector3(0, 0, 5), AIAgressive.passive);
            Run("button Fire up", "call PlayerManager.TakeWeapon 19 1 true", "wait 0.1", "call WeaponUIButton.Click @Weapon19", "wait 0.1", "button Fire down");
            for (int i = 0; i < 40 && !man.states.states.isDead; i++) { AimCamera(man.transform.position + Vector3.up); Run("wait 0.1"); }
            Run("button Fire up");
            Assert.True(man.states.states.isDead);
            Assert.InRange(int.Parse(Text("Ammo").Split('/')[0]), 60, 90);
        }

        [Fact]
        public void GrenadeFliesItsArcAndBlastsWhereItLands()
        {
            LoadCity();
            GameObject man = PoolerForAI.instance.TakeFromPool(PoolObjs.humans, new Vector3(0, 0, 11), Quaternion.identity);
            man.GetComponent<AIManager>().Init(null);
            man.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
            Run("call PlayerManager.TakeWeapon 17 2 true", "wait 0.1", "call WeaponUIButton.Click @Weapon17", "wait 0.5",
                "button Fire down", "wait 0.5", "button Fire up");
            Assert.Equal("1/0", Text("Ammo"));
            StatesManager target = man.GetComponent<StatesManager>();
            Assert.Equal(target.maxHealth, target.curHealth);
            Run("wait 1");
            Assert.True(target.curHealth < target.maxHealth);
        }

        [Fact]
        public void ReloadWithLessThanAMagazineCarriedTopsUp()
        {
            LoadCity();
            Run("call PlayerManager.TakeWeapon 1 2 true", "wait 0.1", "call WeaponUIButton.Click @Weapon1", "wait 0.1");
            RuntimeWeapon pistol = Player.curWeapon;
            pistol.curAmmo = 4;
            pistol.curCarrying = 10;
            Player.Reload();
            Assert.Equal(12, pistol.curAmmo);
            Assert.Equal(2, pistol.curCarrying);
        }

        [Fact]
        public void ArmorTakesDamageBeforeHealth()
        {
            LoadCity();
            Player.TakeArmor(20);
            Player.ExplosionHit(30, false);
            Assert.Equal(0, Player.curArmor);
            Assert.Equal(90, Player.curHealth);
            Player.TakeArmor(999);
            Player.TakeHeal(999);
            Assert.Equal(Player.maxArmor, Player.curArmor);
            Assert.Equal(Player.maxHealth, Player.curHealth);
        }

        [Fact]
        public void DyingCosts150AndRespawnsHealed()
        {
            PlayerPrefs.SetInt("money", 500);
            LoadCity();
            Run("goto SpawnPoint2", "call StatesManager.ExplosionHit 300 false true @Player", "wait 1");
            Assert.Equal("Wasted", Text("MassiveText"));
            Run("wait 2");
            Assert.Equal(350, PlayerPrefs.GetInt("money"));
            Assert.Equal(100, Player.curHealth);
            Assert.False(Player.states.isDead);
            Assert.Equal(Vector3.zero, Player.transform.position);
        }

        [Fact]
        public void DeathNeverLeavesMoneyBelowZero()
        {
            PlayerPrefs.SetInt("money", 100);
            LoadCity();
            Run("call StatesManager.ExplosionHit 300 false true @Player", "wait 3");
            Assert.Equal(0, PlayerPrefs.GetInt("money"));
        }

        [Fact]
        public void PickupsHealArmorPayAndArm()
        {
            LoadCity();
            Player.ExplosionHit(50, false);
            Run("goto HealthPickup", "goto ArmorPickup", "goto MoneyPickup", "goto AmmoPickup", "wait 1");
            Assert.Equal(100, Player.curHealth);
            Assert.Equal(25, Player.curArmor);
            Assert.InRange(PlayerManager.inst.money, 95, 105);
            Assert.True(GameObject.Find("Weapon1").activeInHierarchy);
            Assert.Null(GameObject.Find("MoneyPickup"));
        }

        [Fact]
        public void SavePointRefusedWhileWantedAndTakenOnceTheStarIsGone()
        {
            LoadCity();
            Run("call PoliceManager.PlusStar 1", "goto SavePoint1", "wait 0.5");
            Assert.Equal("Lose your police tail to save", PlayerManager.inst.message.GetComponentInChildren<Text>().text);
            Assert.False(PlayerPrefs.HasKey("SaveID"));
            Run("goto StarPickup", "wait 0.2");
            Assert.Equal(0, PoliceManager.inst.stars);
            Run("goto SavePoint1", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("SaveID"));
            Assert.Equal(new Vector3(80, 0, 0), Player.transform.position);
        }
    }
}
