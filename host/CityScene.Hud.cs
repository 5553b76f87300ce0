// Scene 2's interface: the on-foot HUD, the weapon wheel, the dashboards and prompts that
// GameManager switches, the settings panel, the minimap and the navigation arrow.
using System.Collections.Generic;
using CnControls;
using MyTPS;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class CityScene
    {
        static Transform tps;

        static void Hud()
        {
            canvas = Kit.UI("Canvas").transform;
            GameObject group = Kit.UI("GroupUI", canvas);
            playerManager.groupUI = group;
            tps = Kit.UI("TPS_UI", group.transform).transform;
            gameManager.TPS_UI = tps.gameObject;

            gameManager.jsk = Joystick("MoveJoystick", "Horizontal", "Vertical");
            gameManager.jskFire = Joystick("FireJoystick", "CNMouseX", "CNMouseY");
            cameraHandler.crouchBut = Kit.UI("Crouch", tps);
            cameraHandler.sprintBut = Kit.UI("Run", tps);
            cameraHandler.scopeImage = Kit.Image("ScopeImage", tps, false).gameObject;
            GameObject crosshair = Kit.UI("Crosshair", tps);
            Crosshair cross = crosshair.AddComponent<Crosshair>();
            cross.targetSpread = references.targetSpread;
            cross.defaultSpread = new Vector2(80, 80);
            cross.cross = Kit.UI("Cross", crosshair.transform).GetComponent<RectTransform>();
            cameraHandler.crosshair = crosshair;

            GameObject health = Kit.UI("HealthBar", group.transform);
            gameManager.HealthBar = health;
            playerManager.healthBar = Kit.Image("Health", health.transform);
            playerManager.armorBar = Kit.Image("Armor", health.transform);
            GameObject stars = Kit.UI("Stars", group.transform);
            gameManager.Stars = stars;
            Animator[] starAnimators = new Animator[4];
            for (int i = 0; i < 4; i++) starAnimators[i] = Kit.Image("Star" + (i + 1), stars.transform).gameObject.AddComponent<Animator>();
            gameManagerObj.GetComponent<PoliceManager>().UIStars = starAnimators;
            playerManager.moneyText = Kit.Text("Money", group.transform, "0");
            Text ammo = Kit.Text("Ammo", tps, "");
            playerManager.ammoText = ammo;
            AmmoMelee melee = ammo.gameObject.AddComponent<AmmoMelee>();
            melee.states = states;
            melee.curAmmo = ammo;
            melee.curCar = ammo;

            GameObject sprint = Kit.UI("Sprint", tps, false);
            playerManager.sprintUI.canvasSp = sprint.AddComponent<CanvasGroup>();
            playerManager.sprintUI.sliderSp = Kit.Slider("Stamina", sprint.transform, 0, 1);
            playerManager.sprintUI.sliderSp.value = 1;

            WeaponWheel();

            GameObject message = Kit.UI("Message", canvas, false);
            message.AddComponent<Animator>();
            Kit.Text("Text", message.transform);
            playerManager.message = message;
            playerManager.massiveText = Kit.Text("MassiveText", canvas).gameObject;
            playerManager.massiveText.AddComponent<Animator>();
            playerManager.massiveText.SetActive(false);
            playerManager.rewardText = Kit.Text("RewardText", canvas).gameObject;
            playerManager.rewardText.AddComponent<Animator>();
            playerManager.rewardText.SetActive(false);
            playerManager.blackPanel = Kit.Image("BlackPanel", canvas, false);
            playerManager.cinema = Kit.UI("Cinema", canvas, false).AddComponent<Animator>();
            GameObject bloodGrid = Kit.UI("BloodGrid", canvas);
            bloodScreen.gridBlood = bloodGrid.AddComponent<CanvasGroup>();
            bloodScreen.gridBlood.alpha = 0;

            gameManager.stopPanel = Kit.UI("StopPanel", canvas, false);
            gameManager.helpPanel = Kit.UI("HelpPanel", canvas, false);
            gameManager.tipsTarget = Kit.UI("TipsTarget", canvas).GetComponent<RectTransform>();
            gameManager.itemsTarget = Kit.UI("ItemsTarget", canvas).GetComponent<RectTransform>();

            Dashboards();
            SettingsPanel();
            Map();
        }

        static SimpleJoystick Joystick(string name, string horizontal, string vertical)
        {
            SimpleJoystick j = Kit.UI(name, tps).AddComponent<SimpleJoystick>();
            j.HorizontalAxisName = horizontal;
            j.VerticalAxisName = vertical;
            return j;
        }

        // The wheel: AnimationWeapon on the current-weapon image, WeaponUIButtons under it; the fists
        // are always there, the others show once owned.
        static void WeaponWheel()
        {
            Image current = Kit.Image("WeaponWheel", tps);
            AnimationWeapon wheel = current.gameObject.AddComponent<AnimationWeapon>();
            wheel.animator = current.gameObject.AddComponent<Animator>();
            wheel.fist = Kit.Sprite("Fists");
            current.sprite = wheel.fist;
            Transform groups = Kit.UI("Weapons", current.transform).transform;
            foreach (Weapon w in resources.all_weapons)
            {
                Image button = Kit.Image("Weapon" + w.id, groups);
                button.sprite = Kit.Sprite(w.name);
                WeaponUIButton b = button.gameObject.AddComponent<WeaponUIButton>();
                b.weaponID = w.id;
                button.gameObject.AddComponent<Button>().onClick.AddListener(b.Click);
                if (w.id != 0) playerManager.weapons.Add(new UIWeapon { weapUI = button.gameObject, ID = w.id });
            }
        }

        // Dashboards and get-in prompts of the vehicles, switched by GameManager and DriveVehicle.
        static void Dashboards()
        {
            Transform group = playerManager.groupUI.transform;
            gameManager.Car_UI = Kit.UI("Car_UI", group, false);
            gameManager.tachometerNeedle = Kit.Image("Tachometer", gameManager.Car_UI.transform);
            gameManager.speedText = Kit.Text("Speed", gameManager.Car_UI.transform, "0");
            gameManager.gearText = Kit.Text("Gear", gameManager.Car_UI.transform, "N");
            gameManager.outVeh = Kit.Button("OutVehicle", gameManager.Car_UI.transform, () => gameManager.GetInOut(1)).gameObject;
            gameManager.Heli_UI = Kit.UI("Heli_UI", group, false);
            gameManager.heightSlider = Kit.Slider("Height", gameManager.Heli_UI.transform, -10, 200);
            gameManager.heightText = Kit.Text("HeightText", gameManager.Heli_UI.transform, "0");
            gameManager.outHeli = Kit.Button("OutHeli", gameManager.Heli_UI.transform, () => gameManager.GetInOut(3)).gameObject;
            gameManager.Tank_UI = Kit.UI("Tank_UI", group, false);
            gameManager.outTank = Kit.Button("OutTank", gameManager.Tank_UI.transform, () => gameManager.GetInOut(5)).gameObject;
            gameManager.getInVehicle = Kit.Button("GetInVehicle", group, () => gameManager.GetInOut(0)).gameObject;
            gameManager.getInVehicle.SetActive(false);
            gameManager.getInHelic = Kit.Button("GetInHelic", group, () => gameManager.GetInOut(2)).gameObject;
            gameManager.getInHelic.SetActive(false);
            gameManager.getInTank = Kit.Button("GetInTank", group, () => gameManager.GetInOut(4)).gameObject;
            gameManager.getInTank.SetActive(false);
        }

        // The settings panel of the pause menu; its controls call Settings as the inspector wires them.
        static void SettingsPanel()
        {
            Settings settings = gameManagerObj.GetComponent<Settings>();
            GameObject panel = Kit.UI("Settings", canvas, false);
            settings.settings = panel;
            settings.graph = Kit.UI("Graphics", panel.transform).AddComponent<Dropdown>();
            settings.graph.onValueChanged.AddListener(settings.GraphLevel);
            settings.sens = Kit.Slider("Sensitivity", panel.transform, 0.001f, 0.05f, settings.TouchSensitivity);
            settings.music = Kit.Slider("Music", panel.transform, -80, 0, settings.MusicVolume);
            settings.SFX = Kit.Slider("SFX", panel.transform, -80, 0, settings.SFXVolume);
            settings.vehTraf = Kit.Slider("TrafficVehicles", panel.transform, 0, 15, settings.TrafficVehicle);
            settings.humTraf = Kit.Slider("TrafficPeople", panel.transform, 0, 40, settings.TrafficPeople);
            settings.rend = Kit.Slider("RenderDistance", panel.transform, 100, 1000, settings.RenderDistance);
            Kit.Button("SaveSettings", panel.transform, settings.SaveChange);
            Kit.Button("CancelSettings", panel.transform, settings.Cancel);
        }

        static void Map()
        {
            GameObject minimapObj = Kit.Obj("Minimap");
            Minimap minimap = minimapObj.AddComponent<Minimap>();
            minimap.player = player.transform;
            minimap.cam = cameraHandler.transform;
            minimap.playerIndicatorTransform = Kit.Obj("PlayerIndicator", minimapObj.transform).transform;
            minimap.mapCam = Kit.Obj("MapCamera", minimapObj.transform).transform;
            minimap.mapCam.gameObject.AddComponent<Camera>().enabled = false;
            GameObject border = Kit.UI("BorderMap", playerManager.groupUI.transform);
            gameManager.BorderMap = border;
            minimap.map = Kit.UI("Map", border.transform).GetComponent<RectTransform>();
            minimap.radiusIcon = Icon("PoliceRadius");
            minimap.enemyIcon = Icon("EnemyIcon");
            minimap.missionIcon = Icon("MissionIcon");
            minimap.saveIcon = Icon("SaveIcon");
            minimap.repeatMisIcon = Icon("RepeatMissionIcon");
            minimap.carIcon = Icon("CarIcon");
            minimap.atmIcon = Icon("ATMIcon");
            minimap.tankIcon = Icon("TankIcon");
            minimap.repMisPref = Icon("MissionSiteIcon");
            minimap.repMisSprts = new Sprite[12];
            for (int i = 0; i < 12; i++) minimap.repMisSprts[i] = Kit.Sprite(((RepeatMissions)(i + 1)).ToString());

            NavigationArrow arrow = Kit.Obj("NavigationArrow", player.transform).AddComponent<NavigationArrow>();
            arrow.arrow = Kit.Obj("Arrow", arrow.transform).transform;
            arrow.arrow.gameObject.SetActive(false);
            arrow.meter = Kit.Text("Meters", border.transform).gameObject;
            arrow.meter.SetActive(false);
        }

        static GameObject Icon(string name)
        {
            GameObject icon = StandIn.Engine.Prefab(name);
            Kit.Obj("Sprite", icon.transform).AddComponent<SpriteRenderer>();
            return icon;
        }
    }
}
