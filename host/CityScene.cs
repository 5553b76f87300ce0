// Scene 2, the city: the player with weapons and camera rig, the managers and HUD, pools, save
// points, ATM and daily gifts. Vehicles, the living city, the services and the missions are
// built by the other CityScene files, on the objects made here.
using System.Collections.Generic;
using CnControls;
using EZCameraShake;
using MyTPS;
using MyTPS.Shop;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using WeldeRo;

namespace Host
{
    public static partial class CityScene
    {
        // Layers the scripts' masks name: 8 player, 9 people, 10 vehicles, 12 ragdoll of AI,
        // 14 nodes and props, 21 the player's ragdoll.
        public const int PlayerLayer = 8, PeopleLayer = 9, VehicleLayer = 10, NodeLayer = 14;

        static Transform world, canvas;
        static GameObject player, gameManagerObj;
        static StatesManager states;
        static GameManager gameManager;
        static PlayerManager playerManager;
        static CameraHandler cameraHandler;
        static ResourcesManager resources;
        static PlayerReferences references;
        static Camera mainCamera;
        static AudioMixer mixer;

        public static void Build()
        {
            World();
            Weapons();
            Player();
            CameraRig();
            Managers();
            Hud();
            Pools();
            SavePoints();
            Vehicles();
            Traffic();
            Services();
            Missions();
            WestMissions();
            EastMissions();
        }

        static void World()
        {
            world = Kit.Obj("City").transform;
            GameObject ground = Kit.Obj("Ground", world, new Vector3(0, -0.5f, 0));
            ground.AddComponent<BoxCollider>().size = new Vector3(2000, 1, 2000);
            Kit.Obj("Building", world, new Vector3(30, 5, 30)).AddComponent<MeshRenderer>();
            Light sun = Kit.Obj("Sun", world).AddComponent<Light>();
            mixer = new AudioMixer { name = "Mixer" };
        }

        // The weapons of the shops and the wheel: id, kind, magazine, carried, rate, damage. The fists
        // hold one round that a punch never spends: aiming needs a round, and the punch only stays
        // on while aiming.
        static void Weapons()
        {
            resources = ScriptableObject.CreateInstance<ResourcesManager>();
            List<Weapon> all = new List<Weapon>
            {
                Weapon(0, "Fists", WeaponType.melee, 1, 0, 0.8f, 15, 2),
                Weapon(1, "Pistol", WeaponType.pistol, 12, 36, 0.3f, 15, 50),
                Weapon(2, "Revolver", WeaponType.pistol, 6, 24, 0.6f, 35, 50),
                Weapon(3, "Uzi", WeaponType.rifle, 30, 90, 0.08f, 10, 40),
                Weapon(4, "Scorpion", WeaponType.rifle, 20, 60, 0.1f, 12, 40),
                Weapon(5, "Shotgun", WeaponType.rifle, 8, 24, 0.9f, 12, 30),
                Weapon(6, "APC9", WeaponType.rifle, 30, 90, 0.09f, 12, 50),
                Weapon(10, "M16", WeaponType.rifle, 30, 90, 0.12f, 20, 80),
                Weapon(11, "AK47", WeaponType.rifle, 30, 90, 0.12f, 22, 80),
                Weapon(15, "Sniper", WeaponType.rifle, 5, 20, 1.2f, 100, 300),
                Weapon(17, "GrenadeLauncher", WeaponType.rifle, 1, 6, 1, 0, 60),
                Weapon(18, "RPG", WeaponType.rocket, 1, 3, 1.5f, 400, 150),
                Weapon(19, "Flamethrower", WeaponType.flame, 100, 300, 0.1f, 8, 8),
                Weapon(20, "Minigun", WeaponType.minigun, 100, 300, 0.05f, 10, 60),
            };
            all[0].bulletAmount = 0;
            all[5].bulletAmount = 6;
            all[5].spread = 20;
            all[9].scope = true;
            all[10].useGren = true;
            resources.all_weapons = all.ToArray();

            // The scope's children go to the scope layer; the launcher flies grenades on its arc.
            Kit.Obj("Lens", Kit.Obj("Scope", all[9].modelPrefab.transform).transform);
            all[9].modelPrefab.transform.Find("Scope").SetAsFirstSibling();
            GameObject grenade = StandIn.Engine.Prefab("Grenade");
            grenade.AddComponent<Rigidbody>().isKinematic = true;
            MoverBullet blast = grenade.AddComponent<MoverBullet>();
            blast.Speed = 0;
            blast.DamageRadius = 8;
            blast.bulDamage = 120;
            BulletPath launcher = all[10].modelPrefab.AddComponent<BulletPath>();
            launcher.grenade = grenade;
            launcher.horizontalAngle = grenadeHorizontal;
            launcher.verticalAngle = grenadeVertical;
        }

        static Weapon Weapon(int id, string name, WeaponType type, int magazine, int carried, float rate, float damage, float range)
        {
            Weapon w = ScriptableObject.CreateInstance<Weapon>();
            w.name = name;
            w.id = id;
            w.weaponType = type;
            w.magazineAmmo = magazine;
            w.maxAmmo = carried;
            w.fireRate = rate;
            w.damage = damage;
            w.range = range;
            w.audio.firing = Holder(name + " shot");
            w.audio.reload = Holder(name + " reload");
            w.audio.empty = Holder(name + " empty");

            GameObject model = StandIn.Engine.Prefab(name + " model");
            model.AddComponent<WeaponHook>().leftHandIK = Kit.Obj("LeftHandIK", model.transform).transform;
            if (type != WeaponType.melee)
            {
                Kit.Obj("Muzzle", model.transform, new Vector3(0, 0, 0.5f)).AddComponent<ParticleSystem>();
            }
            w.modelPrefab = model;
            return w;
        }

        static AudioHolder Holder(string clip)
        {
            AudioHolder h = ScriptableObject.CreateInstance<AudioHolder>();
            h.clips = new[] { Kit.Clip(clip, 0.3f) };
            return h;
        }

        static T Variable<T>(string name) where T : ScriptableObject
        {
            T v = ScriptableObject.CreateInstance<T>();
            v.name = name;
            return v;
        }

        static void Player()
        {
            references = ScriptableObject.CreateInstance<PlayerReferences>();
            references.isAiming = Variable<BoolVariable>("isAiming");
            references.isScope = Variable<BoolVariable>("isScope");
            references.isLeftPivot = Variable<BoolVariable>("isLeftPivot");
            references.isCrouching = Variable<BoolVariable>("isCrouching");
            references.targetSpread = Variable<Vector2Variable>("targetSpread");

            player = Kit.Obj("Player");
            player.tag = "GG";
            player.layer = PlayerLayer;
            states = player.AddComponent<StatesManager>();
            player.AddComponent<Rigidbody>();
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<AudioSource>();
            player.AddComponent<DriveVehicle>();
            player.AddComponent<GroundStay>();
            BloodScreen blood = player.AddComponent<BloodScreen>();

            playerSkin = Body(player, states);
            states.r_manager = resources;
            states.stats = ScriptableObject.CreateInstance<ControllerStats>();
            states.startWeaponID = 0;
            bloodScreen = blood;
        }

        // The body of a person, the player or a passer-by, as StatesManager uses it: the animated
        // model with its right hand, the ragdoll's hips with two bones, the flame, the shadow
        // sprites and the sounds. Returns the body's renderer.
        static SkinnedMeshRenderer Body(GameObject person, StatesManager sm)
        {
            GameObject model = Kit.Obj("Model", person.transform);
            model.AddComponent<Animator>();
            GameObject hips = Kit.Obj("Hips", model.transform, new Vector3(0, 1, 0));
            Kit.Obj("Spine", hips.transform, new Vector3(0, 0.4f, 0)).AddComponent<Rigidbody>().gameObject.AddComponent<BoxCollider>();
            Kit.Obj("Head", hips.transform, new Vector3(0, 0.7f, 0)).AddComponent<Rigidbody>().gameObject.AddComponent<SphereCollider>();
            Kit.Obj("RightHand", model.transform, new Vector3(0.3f, 1.3f, 0.3f));
            Kit.Obj("Flame", model.transform, new Vector3(0, 1, 0)).AddComponent<ParticleSystem>();
            Kit.Obj("Sprites", person.transform);
            sm.pelColPos = hips.transform;
            sm.footstepAudio = new[] { Kit.Clip("step", 0.3f) };
            sm.hitAudio = new[] { Kit.Clip("hit", 0.5f) };
            sm.screamAudio = new[] { Kit.Clip("scream", 1) };
            sm.deathAudio = new[] { Kit.Clip("death", 1) };
            sm.flameAudio = new[] { Kit.Clip("burn", 1) };
            return Kit.Obj("Body", model.transform, new Vector3(0, 1, 0)).AddComponent<SkinnedMeshRenderer>();
        }

        static SkinnedMeshRenderer playerSkin;
        static BloodScreen bloodScreen;

        static void CameraRig()
        {
            GameObject holder = Kit.Obj("CameraHolder");
            cameraHandler = holder.AddComponent<CameraHandler>();
            Transform pivot = Kit.Obj("Pivot", holder.transform, new Vector3(0.5f, 1.6f, 0)).transform;
            Transform camTrans = Kit.Obj("CamTrans", pivot, new Vector3(0, 0, -2.5f)).transform;
            GameObject obst = Kit.Obj("MainCamera", camTrans);
            obst.tag = "MainCamera";
            mainCamera = obst.AddComponent<Camera>();
            obst.AddComponent<CameraShaker>();
            PerLayerCulling culling = obst.AddComponent<PerLayerCulling>();
            culling.layerCullInfos = new[]
            {
                new PerLayerCulling.LayerCullInfo { layerName = "Default", cullDistance = 500 },
                new PerLayerCulling.LayerCullInfo { layerName = "Back", cullDistance = 1000 },
            };
            perLayerCulling = culling;

            CameraValues values = ScriptableObject.CreateInstance<CameraValues>();
            values.normalX = 0.5f;
            values.aimX = 0.6f;
            values.normalY = 1.6f;
            values.crouchY = 1.1f;
            values.normalFOV = 60;
            values.scopeFOV = 20;
            values.scopeZ = 0.5f;
            values.scopeY = 1.6f;
            cameraHandler.values = values;
            cameraHandler.camObst = obst.transform;
            cameraHandler.camTrans = camTrans;
            cameraHandler.pivot = pivot;
            cameraHandler.mainCamera = mainCamera;
            cameraHandler.isLeftPivot = references.isLeftPivot;
            cameraHandler.isAiming = references.isAiming;
            cameraHandler.isCrouching = references.isCrouching;
            cameraHandler.isScope = references.isScope;
            cameraHandler.normalMask = -1;
            cameraHandler.scopeMask = -1;
            cameraHandler.grenadeHorizontalAngleInput = grenadeHorizontal;
            cameraHandler.grenadeVerticalAngleInput = grenadeVertical;
            cameraHandler.rotateSpeed = 0.01f;
            cameraHandler.offsetSpeed = 2;
        }

        static PerLayerCulling perLayerCulling;
        static readonly FloatVariable grenadeHorizontal = Variable<FloatVariable>("grenadeHorizontal");
        static readonly FloatVariable grenadeVertical = Variable<FloatVariable>("grenadeVertical");

        static void Managers()
        {
            gameManagerObj = Kit.Obj("GameManager");
            gameManager = gameManagerObj.AddComponent<GameManager>();
            Settings settings = gameManagerObj.AddComponent<Settings>();
            PoliceManager police = gameManagerObj.AddComponent<PoliceManager>();
            CreateAI createAI = gameManagerObj.AddComponent<CreateAI>();
            gameManager.playerCamera = cameraHandler;
            gameManager.maxVehicles = 7;
            gameManager.maxHumans = 20;

            settings.camHandler = cameraHandler;
            settings.mixer = mixer;
            settings.sun = world.Find("Sun").GetComponent<Light>();
            settings.cam = perLayerCulling;
            settings.city = world.gameObject;

            createAI.cam = mainCamera;
            GameObject probe = Kit.Obj("CheckBound", gameManagerObj.transform);
            probe.AddComponent<BoxCollider>().isTrigger = true;
            createAI.checkBound = probe.GetComponent<Collider>();

            GameObject ih = Kit.Obj("InputHandler");
            InputHandler input = ih.AddComponent<InputHandler>();
            input.states = states;
            input.camHandler = cameraHandler;
            input.p_references = references;

            playerManager = Kit.Obj("PlayerManager").AddComponent<PlayerManager>();
            playerManager.player = states;
            playerManager.smr = playerSkin;
            playerManager.ih = input;
            playerManager.skines = new[] { Kit.Material("Cloth 0"), Kit.Material("Cloth 1"), Kit.Material("Cloth 2"), Kit.Material("Cloth 3") };
            playerManager.clipMessage = Kit.Clip("message");
            playerManager.clipWin = Kit.Clip("win");
            playerManager.clipLose = Kit.Clip("lose");
            playerManager.clipMoney = Kit.Clip("money");
            input.p_manager = playerManager;

            AudioManager audio = Kit.Obj("AudioManager").AddComponent<AudioManager>();
            audio.source = Kit.Obj("Source", audio.transform).AddComponent<AudioSource>();
            audio.action = audio.gameObject.AddComponent<AudioSource>();
            audio.music = Kit.Obj("Music", audio.transform).AddComponent<AudioSource>();
            audio.menuMus = Kit.Obj("MenuMusic", audio.transform).AddComponent<AudioSource>();
            audio.text = Kit.Obj("Text", audio.transform).AddComponent<AudioSource>();
            audio.policeSiren = Kit.Obj("Siren", audio.transform).AddComponent<AudioSource>();
            audio.policeSiren.clip = Kit.Clip("siren", 5);
            audio.policeSiren.loop = true;
            audio.policeRadio = new[] { Kit.Clip("radio 1"), Kit.Clip("radio 2"), Kit.Clip("radio 3"), Kit.Clip("radio 4"), Kit.Clip("radio 5") };
            audio.musicClips = new[] { Kit.Clip("city music", 120) };
            audio.menu = Kit.Clip("menu music", 60);
            audio.clicks = new[] { Kit.Clip("click", 0.1f), Kit.Clip("weapon click", 0.1f) };
            audio.leafs = Kit.Clip("leafs");

            Kit.Obj("RateGameTimer").AddComponent<RateGameTimer>().timer = 600;
        }
    }
}
