/*
 * Keeps the player's health, armor, stamina capacity, money and weapon ammo in step with
 * PlayerPrefs, redraws the HUD every frame, and runs the screen-fade sequences for saving, death,
 * mission success and mission refusal. Init reads either the free-roam keys or the M_-prefixed
 * mission keys and splits each stored ammo total into a runtime weapon's magazine and reserve. On
 * a full start it also spawns the car, tank, ATMs and the first-play cutscene. Save and
 * MissionSave fold magazine plus reserve back into one total and write it under those same two key
 * sets. The black panel, the money counter and the message popup are each shared by several
 * coroutines, which coordinate through the blackTime, cash and mes fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace MyTPS {
    public class PlayerManager 
        : MonoBehaviour {

        /// <summary>
        /// Assigned only inside Init, and only while empty, then cleared in OnDestroy, so it stays
        /// null until Init has run and the first manager to initialise keeps it.
        /// </summary>
        public static PlayerManager inst;
        public StatesManager player;
        public SkinnedMeshRenderer smr;
        public InputHandler ih;
        /// <summary>
        /// Indexed by the "Cloth" pref in Init, so the stored index must lie within this array
        /// whenever the array is not empty.
        /// </summary>
        public Material[] skines;
        /// <summary>
        /// Authoritative balance; uiMoney is the displayed value that TakeMoneyIE counts toward
        /// this one.
        /// </summary>
        public int money;
        public List<Transform> respawnPoints;
        /// <summary>
        /// Clamped to at least 0 on load, used by GameManager.TeleportPlayer on a full start and
        /// after a free-roam death, and written to "SaveID" by Save.
        /// </summary>
        public int saveID;

        [Header("UI Manager"), Space(10)]
        public List<UIWeapon> weapons;
        public Image healthBar;
        public Image armorBar;
        public Text ammoText;
        public Text moneyText;
        public GameObject message;
        public GameObject massiveText;
        public GameObject rewardText;
        public GameObject repeatPanel;
        public Image blackPanel;
        public Sprint sprintUI;
        public GameObject panelAD;
        public AudioClip clipMessage;
        public AudioClip clipWin;
        public AudioClip clipLose;
        public AudioClip clipMoney;
        [HideInInspector]
        public bool doubleMoney = false;
        [HideInInspector]
        public bool freeMoney = false;
        [HideInInspector]
        public bool freeMoneyFromMenu = false;
        public Transform respOurCar;
        public Transform[] firstResp;
        public GameObject ourCar;
        /// <summary>
        /// Loaded from the "NOAD" pref; when true, ads are skipped and MissionSuccessIE doubles
        /// every reward.
        /// </summary>
        public bool noAD;
        public GameObject groupUI;
        public Animator cinema;


        /// <summary>
        /// Both start at -1 so the first UITick redraws both bars for any non-negative stat.
        /// </summary>
        float pastHealth = -1;
        float pastArmor = -1;

        //stamina
        float staminaAlpha;
        /// <summary>
        /// Blink ramps for the exhausted stamina bar: minAlpha climbs, maxAlpha falls, and
        /// fadingOut selects which ramp runs.
        /// </summary>
        float minAlpha = 0.1f;
        float maxAlpha = 1;
        bool fadingOut = true;

        [HideInInspector]
        public int uiMoney;
        /// <summary>
        /// True while TakeMoneyIE is running, so TakeMoney never starts a second counter.
        /// </summary>
        private bool cash;
        /// <summary>
        /// True while the message popup is up; TextMessage and StopMes use it to decide between
        /// starting, replacing or dropping a message.
        /// </summary>
        private bool mes;
        IEnumerator textCor;
        float blackTime;
        /// <summary>
        /// Default Color is transparent black, and only its alpha is ever changed, so every fade is
        /// a black overlay.
        /// </summary>
        Color black;
        /// <summary>
        /// Handle to the last fade started by BlackPanel, kept so the next call can stop it before
        /// starting its own.
        /// </summary>
        IEnumerator blackPanelCor;

        /// <summary>
        /// Kept so StopDeath can cancel the death sequence while it waits on the repeat panel.
        /// </summary>
        IEnumerator deathIE;

        public GameObject tankPref;
        public Transform tankPos;

        /// <summary>
        /// Releases the singleton so the next scene's manager can claim it in Init.
        /// </summary>
        private void OnDestroy() {
            inst = null;
        }

        /// <summary>
        /// start selects a full scene start (teleport, car, ATMs, tank, cutscene), and mission
        /// selects the M_ snapshot keys. RefuseMissionIE and the mission branch of DeathIE call
        /// Init(false, true), while the free-roam branch of DeathIE calls Init(true).
        /// </summary>
        public void Init(bool start, bool mission = false) {
            if (inst == null) {
                inst = this;
            }

            // An empty skin array skips the skin; otherwise the "Cloth" index defaults to 0.
            if (skines.Length > 0) {
                smr.sharedMaterial = skines[PlayerPrefs.GetInt("Cloth", 0)];
            }
            // Any nonzero stored int is read as true.
            noAD = PlayerPrefs.GetInt("NOAD", 0) == 0 ? false : true;
            player.godMod = PlayerPrefs.GetInt("GodMod", 0) == 0 ? false : true;
            // Free-roam keys are written by Save, and the M_ keys by MissionSave.
            if (!mission) {
                player.maxHealth = PlayerPrefs.GetInt("healthMax", 100);
                player.curHealth = PlayerPrefs.GetInt("health", 100);
                player.curArmor = PlayerPrefs.GetInt("armor", 0);
                // The stamina capacity is stored as the slider's maximum, not as its current
                // value.
                sprintUI.sliderSp.maxValue = PlayerPrefs.GetFloat("stamina", 1);
                money = PlayerPrefs.GetInt("money", 0);
            }
            else {
                player.maxHealth = PlayerPrefs.GetInt("M_healthMax", 100);
                player.curHealth = PlayerPrefs.GetInt("M_health", 100);
                player.curArmor = PlayerPrefs.GetInt("M_armor", 0);
                sprintUI.sliderSp.maxValue = PlayerPrefs.GetFloat("M_stamina", 1);
                money = PlayerPrefs.GetInt("M_money", 0);
            }
            // The display snaps to the loaded balance so that loading plays no counting animation.
            uiMoney = money;
            moneyText.text = uiMoney.ToString();

            RepeatMissionManager.inst.missionOn = false;
            // Any negative stored value loads as 0.
            saveID = Mathf.Max(PlayerPrefs.GetInt("SaveID", 0), 0);

            if (start) {
                MinimapIcons();
                if (saveID != -1) {
                    GameManager.instance.TeleportPlayer(saveID);
                }
            }

            // For each UI weapon, loads ownership and total ammo, then fills the matching runtime
            // weapon magazine first. With 75 rounds and magazineAmmo 30 this gives curAmmo 30 and
            // curCarrying 45; with 20 rounds it gives curAmmo 20 and curCarrying 0.
            for (int i = 0; i < weapons.Count; i++) {
                if (mission) {
                    weapons[i].have = PlayerPrefs.GetInt("M_Weap" + weapons[i].ID, 0) == 0 ? false : true;
                    weapons[i].ammo = PlayerPrefs.GetInt("M_Ammo" + weapons[i].ID, 0);
                } else {
                    weapons[i].have = PlayerPrefs.GetInt("Weap" + weapons[i].ID, 0) == 0 ? false : true;
                    weapons[i].ammo = PlayerPrefs.GetInt("Ammo" + weapons[i].ID, 0);
                }
                for (int j = 0; j < player.runtime.runtime_weapons.Count; j++) {
                    if (weapons[i].ID == player.runtime.runtime_weapons[j].w_actual.id) {
                        if (weapons[i].ammo > player.runtime.runtime_weapons[j].w_actual.magazineAmmo) {
                            player.runtime.runtime_weapons[j].curAmmo = player.runtime.runtime_weapons[j].w_actual.magazineAmmo;
                            player.runtime.runtime_weapons[j].curCarrying = weapons[i].ammo - player.runtime.runtime_weapons[j].w_actual.magazineAmmo;
                        }
                        else {
                            player.runtime.runtime_weapons[j].curAmmo = weapons[i].ammo;
                            player.runtime.runtime_weapons[j].curCarrying = 0;
                        }
                    }
                }
                // Only owned weapons show their HUD icon.
                if (weapons[i].have) {
                    weapons[i].weapUI.SetActive(true);
                }
                else {
                    weapons[i].weapUI.SetActive(false);
                }
            }

            // uiMoney already equals money here, so clearing the flag lets the next TakeMoney
            // start a fresh counter.
            cash = false;
            // Pushes the loaded values to the HUD at once instead of waiting for the next Update.
            UITick();

            if (start) {
                Instantiate(ourCar, respOurCar.position, respOurCar.rotation);

                ATM[] atms = FindObjectsOfType<ATM>();
                foreach (var item in atms) {
                    item.Init();
                }

                // Passes RepeatMissions.None and -1, the same as RefuseMissionIE, whereas
                // MissionSuccessIE passes the finished mission and its id.
                GameManager.instance.OnMissions(RepeatMissions.None, -1);

                TakeTank();

                // The flag is written before the cutscene starts, so the cutscene plays only while
                // "FirstPlay" is still 0.
                if (PlayerPrefs.GetInt("FirstPlay",0) == 0) {
                    PlayerPrefs.SetInt("FirstPlay", 1);
                    StartCoroutine(FirstPlayCinema());
                }
            }
        }

        /// <summary>
        /// Turns off AI creation, the main camera and the HUD, plays the "Start" state for six
        /// scaled seconds, then restores them all. BlackPanel(false) begins at full black and fades
        /// it away.
        /// </summary>
        IEnumerator FirstPlayCinema() {
            CreateAI.inst.CreateObjects(false);

            FindObjectOfType<CameraHandler>().mainCamera.gameObject.SetActive(false);
            groupUI.SetActive(false);
            cinema.gameObject.SetActive(true);
            cinema.CrossFade("Start", 0);

            yield return new WaitForSeconds(6);

            BlackPanel(false);
            CreateAI.inst.CreateObjects(true);
            cinema.gameObject.SetActive(false);
            groupUI.SetActive(true);
            FindObjectOfType<CameraHandler>().mainCamera.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clears every minimap entry and then calls Init on the scene's DailyGifts. It runs after
        /// each full load, mission success and refusal.
        /// </summary>
        public void MinimapIcons() {
            Minimap.inst.RemoveAll();

            FindObjectOfType<DailyGifts>().Init();
        }

        private void Update() {
            UITick();
        }
        
        /// <summary>
        /// Redraws the bars only when a stat changed, rewrites the ammo text every frame,
        /// regenerates stamina, and blinks the stamina canvas while sprinting is locked.
        /// </summary>
        void UITick() {
            //Health
            if (pastHealth != player.curHealth) {
                pastHealth = player.curHealth;

                // Health, maxHealth and curArmor are ints, so the casts keep the division
                // fractional. With 50/100 the bar fill is 0.5 × 0.25 = 0.125.
                float value = (float)player.curHealth / (float)player.maxHealth;
                healthBar.fillAmount = value * 0.25f;
            }
            //Armor
            if (pastArmor != player.curArmor) {
                pastArmor = player.curArmor;

                float value = (float)player.curArmor / (float)player.maxArmor;
                // Armor uses a 0.125 scale, so 40 of 100 armor gives a fill of 0.05.
                armorBar.fillAmount = value * 0.125f;
            }
            // Ammo
            if (player.curWeapon.w_actual.weaponType != WeaponType.melee) {
                ammoText.text = string.Format("{0}/{1}", player.curWeapon.curAmmo, player.curWeapon.curCarrying);
            }
            else {
                ammoText.text = string.Empty;
            }
            //Sprint
            if (!player.states.isRunning) {
                if (sprintUI.sliderSp.value != sprintUI.sliderSp.maxValue) {
                    if (ih.Vertical != 0 || ih.Horizontal != 0) {
                        sprintUI.sliderSp.value += Time.deltaTime * 0.1f * sprintUI.sliderSp.maxValue;
                    }
                    else {
                        sprintUI.sliderSp.value += Time.deltaTime * 0.2f * sprintUI.sliderSp.maxValue;
                    }
                    if (sprintUI.sliderSp.value > sprintUI.sliderSp.maxValue) {
                        sprintUI.sliderSp.value = sprintUI.sliderSp.maxValue;
                    }
                }
                else {
                    // Only a full bar hides the stamina canvas and allows sprinting again.
                    sprintUI.canvasSp.gameObject.SetActive(false);
                    sprintUI.canSp = true;
                }
            }
            // Draining to zero locks sprinting, and the lock is lifted only by the full-bar branch
            // above, so an emptied bar must refill completely.
            if (sprintUI.sliderSp.normalizedValue <= 0 && sprintUI.canSp) {
                sprintUI.canSp = false;
            }

            // The locked bar alternates two ramps at 2 alpha per second. maxAlpha falls from 1 to
            // 0.2 in about 0.4 s, then minAlpha rises from 0.1 to 0.9 in about 0.4 s, and each
            // ramp resets to its own start value when it ends.
            if (!sprintUI.canSp) {
                if (!fadingOut) {
                    minAlpha += Time.deltaTime * 2;
                    staminaAlpha = minAlpha;
                    if (minAlpha >= 0.9f) {
                        fadingOut = true;
                        minAlpha = 0.1f;
                    }
                }
                if (fadingOut) {
                    maxAlpha -= Time.deltaTime * 2;
                    staminaAlpha = maxAlpha;
                    if (maxAlpha <= 0.2f) {
                        fadingOut = false;
                        maxAlpha = 1;
                    }
                }
                sprintUI.canvasSp.alpha = staminaAlpha;
            }
            else {
                sprintUI.canvasSp.alpha = 1;
            }
        }

        /// <summary>
        /// A negative value charges the player. The balance is clamped at 0, saved at once under
        /// the free-roam "money" key even during a mission, mirrored to the GunShop, and the
        /// counter starts. The coin sound plays for every call, so a charge of 150 on a balance of
        /// 100 leaves 0 and still plays it.
        /// </summary>
        public void TakeMoney(int value) {
            money += value;
            AudioManager.inst.ActionSound(clipMoney, 0.8f);

            if (money < 0) {
                money = 0;
            }

            PlayerPrefs.SetInt("money", money);

            // A GunShop must exist in the scene, because both lines dereference the result.
            FindObjectOfType<GunShop>().uiMoney = money;
            FindObjectOfType<GunShop>().money.text = money.ToString();

            // A running counter compares against money on every step, so it already picks up this
            // new target.
            if (!cash) {
                StartCoroutine(TakeMoneyIE());
            }
        }

        /// <summary>
        /// The step size follows the remaining gap: above 2000 it moves 1000, above 200 it moves
        /// 100, above 20 it moves 10, otherwise 1. Counting from 0 to 2500 takes one step of 1000,
        /// 13 of 100, 18 of 10 and 20 of 1, which is 52 steps.
        /// </summary>
        IEnumerator TakeMoneyIE() {
            cash = true;
            while (uiMoney != money) {
                if(uiMoney < money) {
                    if (money - uiMoney > 2000) {
                        uiMoney += 1000;
                    }
                    else if (money - uiMoney > 200) {
                        uiMoney += 100;
                    }
                    else if (money - uiMoney > 20) {
                        uiMoney += 10;
                    }
                    else {
                        uiMoney += 1;
                    }
                }
                else {
                    if (uiMoney - money > 2000) {
                        uiMoney -= 1000;
                    }
                    else if (uiMoney - money > 200) {
                        uiMoney -= 100;
                    }
                    else if (uiMoney - money > 20) {
                        uiMoney -= 10;
                    }
                    else {
                        uiMoney -= 1;
                    }
                }
                moneyText.text = uiMoney.ToString();
                // This is a scaled-time wait, so with timeScale 0 (as during MissionSuccessIE) the
                // counter holds until time resumes.
                yield return new WaitForSeconds(0.01f);
            }
            cash = false;
        }

        /// <summary>
        /// With no message showing, this starts one. If one is showing, stop replaces it through
        /// StopMes; otherwise the new text is dropped.
        /// </summary>
        public void TextMessage(float time, string text, bool stop) {
            if (!mes) {
                textCor = TextMessageIE(time, text);
                StartCoroutine(textCor);
            }
            else if(stop) {
                StopMes(time, text);
            }
        }

        /// <summary>
        /// Cancels the current popup and plays its "Down" animation, then after 0.5 s either shows
        /// the new text or hides the popup when time is 0. mes is cleared right away, before that
        /// delay.
        /// </summary>
        public void StopMes(float time = 0, string text = null) {
            if (mes) {
                StopCoroutine(textCor);
                StartCoroutine(MesDownOnly(time, text));
                mes = false;
            }
        }
        /// <summary>
        /// Sets text and activates the object, waits briefly before playing "Up", holds for time
        /// seconds, then plays "Down" and hides the popup after 0.5 s. All waits use scaled time.
        /// </summary>
        IEnumerator TextMessageIE(float time, string text) {
            mes = true;
            message.GetComponentInChildren<Text>().text = text;
            message.SetActive(true);
            yield return new WaitForSeconds(0.01f);
            AudioManager.inst.ActionSound(clipMessage, 0.8f);
            message.GetComponent<Animator>().Play("Up");
            yield return new WaitForSeconds(time);
            message.GetComponent<Animator>().Play("Down");
            yield return new WaitForSeconds(0.5f);
            message.SetActive(false);
            mes = false;
        }
        /// <summary>
        /// Re-enters TextMessage with stop set, so the queued text shows directly unless another
        /// message started during the 0.5 s wait.
        /// </summary>
        IEnumerator MesDownOnly(float time, string text) {
            message.GetComponent<Animator>().Play("Down");
            yield return new WaitForSeconds(0.5f);
            if (time != 0) {
                TextMessage(time, text, true);
            }
            else {
                message.SetActive(false);
            }
        }


        /// <summary>
        /// Waits in realtime, so the banner also works while the game is paused. Overlapping calls
        /// share one text object.
        /// </summary>
        public void MassiveText(string text) {
            StartCoroutine(MassiveTextIE(text));
        }

        IEnumerator MassiveTextIE(string text) {
            massiveText.GetComponent<Text>().text = text;
            massiveText.SetActive(true);
            massiveText.GetComponent<Animator>().CrossFade("Up", 0);
            yield return new WaitForSecondsRealtime(2.5f);
            massiveText.SetActive(false);
        }

        /// <summary>
        /// true fades to black and false fades from black and then hides the panel. It stops only
        /// the fade that BlackPanel itself started last; the transform, mission and death fades are
        /// not tracked here.
        /// </summary>
        public void BlackPanel(bool up) {
            if (blackPanelCor != null) {
                StopCoroutine(blackPanelCor);
            }
            blackPanelCor = BlackPanelIE(up);
            StartCoroutine(blackPanelCor);
        }

        IEnumerator BlackPanelIE(bool up) {
            // d is the frame delta captured at the start and is used as the wait interval. Alpha
            // moves by twice the current unscaled delta per step, so a full fade takes about 0.5
            // s.
            float d = Time.unscaledDeltaTime;

            // Each fade starts from fully clear or fully black, whatever the panel's current alpha
            // is.
            blackTime = up ? 0 : 1; 
            black.a = blackTime;
            blackPanel.color = black;
            blackPanel.gameObject.SetActive(true);

            if (up) {
                while (blackTime < 1) {
                    blackTime += (Time.unscaledDeltaTime * 2);
                    black.a = blackTime;
                    blackPanel.color = black;
                    yield return new WaitForSecondsRealtime(d);
                }
            }
            else {
                while (blackTime > 0) {
                    blackTime -= (Time.unscaledDeltaTime * 2);
                    black.a = blackTime;
                    blackPanel.color = black;
                    yield return new WaitForSecondsRealtime(d);
                }
                blackPanel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fades to black, moves the player and camera to point, holds for 0.5 s, then fades back,
        /// all in realtime.
        /// </summary>
        public void BlackScreenTransform(Transform point) {
            StartCoroutine(BlackScreenTransformIE(point));
        }

        IEnumerator BlackScreenTransformIE(Transform point) {
            float d = Time.unscaledDeltaTime;

            blackPanel.gameObject.SetActive(true);
            blackPanel.color = black;
            blackTime = 0;
            while (blackTime < 1) {
                blackTime += (Time.unscaledDeltaTime * 2);
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(d);
            }
            GameManager.instance.player.position = point.position;
            GameManager.instance.player.rotation = point.rotation;
            GameManager.instance.playerCamera.transform.rotation = point.rotation;
            // The camera handler's LookAngle is set to the point's yaw in degrees, alongside the
            // camera rotation.
            GameManager.instance.playerCamera.LookAngle = point.eulerAngles.y;
            yield return new WaitForSecondsRealtime(0.5f);
            blackTime = 1;
            while (blackTime > 0) {
                blackTime -= (Time.unscaledDeltaTime * 2);
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(d);
            }
            blackPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Writes free-roam keys only. Ammo totals are refreshed from the runtime weapons before
        /// they are stored, and SaveID is saved with them.
        /// </summary>
        public void Save(bool showMessage = true) {
            PlayerPrefs.SetInt("healthMax", player.maxHealth);
            PlayerPrefs.SetInt("health", player.curHealth);
            PlayerPrefs.SetInt("armor", player.curArmor);
            PlayerPrefs.SetFloat("stamina", sprintUI.sliderSp.maxValue);
            PlayerPrefs.SetInt("money", money);

            for (int i = 0; i < weapons.Count; i++) {
                for (int j = 0; j < player.runtime.runtime_weapons.Count; j++) {
                    if (weapons[i].ID == player.runtime.runtime_weapons[j].w_actual.id) {
                        // Reverses the split done in Init: a magazine of 30 plus a reserve of 45
                        // is stored as 75.
                        weapons[i].ammo = (player.runtime.runtime_weapons[j].curAmmo + player.runtime.runtime_weapons[j].curCarrying);
                    }
                }
                PlayerPrefs.SetInt("Weap" + weapons[i].ID, weapons[i].have ? 1 : 0);
                PlayerPrefs.SetInt("Ammo" + weapons[i].ID, weapons[i].ammo);
            }
            PlayerPrefs.SetInt("SaveID", saveID);
            if (showMessage) {
                TextMessage(2, "Save complete", false);
            }
        }

        /// <summary>
        /// Mirrors Save under the M_ keys read by Init(false, true). It skips SaveID and shows no
        /// message.
        /// </summary>
        public void MissionSave() {
            PlayerPrefs.SetInt("M_healthMax", player.maxHealth);
            PlayerPrefs.SetInt("M_health", player.curHealth);
            PlayerPrefs.SetInt("M_armor", player.curArmor);
            PlayerPrefs.SetFloat("M_stamina", sprintUI.sliderSp.maxValue);
            PlayerPrefs.SetInt("M_money", money);

            for (int i = 0; i < weapons.Count; i++) {
                for (int j = 0; j < player.runtime.runtime_weapons.Count; j++) {
                    if (weapons[i].ID == player.runtime.runtime_weapons[j].w_actual.id) {
                        weapons[i].ammo = (player.runtime.runtime_weapons[j].curCarrying + player.runtime.runtime_weapons[j].curAmmo);
                    }
                }
                PlayerPrefs.SetInt("M_Weap" + weapons[i].ID, weapons[i].have ? 1 : 0);
                PlayerPrefs.SetInt("M_Ammo" + weapons[i].ID, weapons[i].ammo);
            }
        }

        #region Mission
        public void MissionSuccess(int money, RepeatMissions mission, int id, Transform point, Transform carPoint, bool outCar) {
            StartCoroutine(MissionSuccessIE(money, mission, id, point, carPoint, outCar));
        }

        /// <summary>
        /// Pauses the game, shows the banner, may offer an ad, shows the reward, fades to black,
        /// tears down mission objects, respawns the player and car, saves, resumes time and fades
        /// back.
        /// </summary>
        IEnumerator MissionSuccessIE(int money, RepeatMissions mission, int id, Transform point, Transform carPoint, bool outCar) {
            float d = Time.unscaledDeltaTime;

            massiveText.GetComponent<Text>().text = "Mission\nsuccess";
            massiveText.SetActive(true);
            massiveText.GetComponent<Animator>().CrossFade("Up", 0);
            AudioManager.inst.ActionSound(clipWin, 1);
            // From here the coroutine waits only in realtime, except for the ad wait below.
            Time.timeScale = 0;
            yield return new WaitForSecondsRealtime(2f);

            // The 0.01 s wait uses scaled time, so with timeScale 0 it does not finish until other
            // code raises timeScale. Time is then paused again.
            if (!noAD && AdsManager.Instance && AdsManager.Instance.CheckVideo()) {
                panelAD.SetActive(true);
                yield return new WaitForSeconds(0.01f);
                Time.timeScale = 0;
            }

            // The money parameter shadows the field, so only the reward doubles: 500 becomes 1000.
            if (doubleMoney || noAD) {
                money = money * 2;
                doubleMoney = false;
            }
            rewardText.GetComponent<Text>().text = "+ " + money.ToString() + " $";
            rewardText.SetActive(true);
            rewardText.GetComponent<Animator>().CrossFade("Up", 0);

            yield return new WaitForSecondsRealtime(2f);

            blackPanel.gameObject.SetActive(true);
            blackPanel.color = black;
            blackTime = 0;
            while (blackTime < 1) {
                blackTime += (Time.unscaledDeltaTime * 2);
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(d);
            }
            massiveText.SetActive(false);
            rewardText.SetActive(false);
            // outCar forces the player out of the vehicle before teleporting; a null point leaves
            // the player where they are.
            if (outCar) {
                GameManager.instance.player.GetComponent<DriveVehicle>().FastOut();
            }
            if (point != null) {
                GameManager.instance.TeleportPlayer(point);
            }
            DestroingObjects(false);
            RepeatMissionManager.inst.MisObjsClear();
            CreateAI.inst.CreateObjects(true);
            // Removes every wanted star and allows stars to be gained again.
            PoliceManager.inst.MinusStar(PoliceManager.inst.stars, false);
            PoliceManager.inst.canStars = true;
            // Adds the (possibly doubled) reward to the balance. The counter animation runs only
            // once timeScale is back to 1.
            TakeMoney(money);
            RepeatMissionManager.inst.missionOn = false;
            RepeatMissionManager.inst.second = false;
            MinimapIcons();
            Instantiate(ourCar, carPoint.position, carPoint.rotation);

            ATM[] atms = FindObjectsOfType<ATM>();

            TakeTank();

            foreach (var item in atms) {
                item.Init();
            }
            GameManager.instance.OnMissions(mission, id);

            yield return new WaitForSecondsRealtime(0.1f);
            // Save runs after the teardown and respawn, so it stores the post-mission state,
            // including the new balance.
            Save();

            yield return new WaitForSecondsRealtime(0.5f);

            // Time resumes before the fade-out. Alpha drops by d per wait of about d, so with d =
            // 0.02 the fade takes roughly 50 steps, about one second.
            Time.timeScale = 1;
            blackTime = 1;
            while (blackTime > 0) {
                blackTime -= (d);
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(d);
            }
            blackPanel.gameObject.SetActive(false);

            RateGameTimer.inst.StartRatePanel();
        }

        /// <summary>
        /// Also reached from StopDeath when the player declines to retry.
        /// </summary>
        public void RefuseMission() {
            StartCoroutine(RefuseMissionIE());
        }

        /// <summary>
        /// Fades to black, aborts the mission, reinitialises the player stack, reloads the M_
        /// snapshot, and respawns the player and car at the current mission's start before fading
        /// back.
        /// </summary>
        IEnumerator RefuseMissionIE() {
            float d = Time.unscaledDeltaTime;
            blackPanel.gameObject.SetActive(true);
            blackPanel.color = black;
            blackTime = 0;
            while (blackTime < 1) {
                blackTime += (Time.unscaledDeltaTime * 2);
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(d);
            }
            // Vehicle exit is forced only when the player is in a car.
            if (player.curState == CharState.car) {
                GameManager.instance.player.GetComponent<DriveVehicle>().FastOut();
            }

            RepeatMissionManager.inst.StopMission();
            RepeatMissionManager.inst.second = false;
            RepeatMissionManager.inst.missionOn = false;
            StopMes();
            massiveText.SetActive(false);
            Minimap.inst.RemoveAll();
            DestroingObjects();
            RepeatMissionManager.inst.MisObjsClear();
            PoliceManager.inst.MinusStar(PoliceManager.inst.stars, false);

            // These reinitialisations run before Init(false, true), which then loads the M_
            // snapshot into the freshly initialised player and weapons.
            player.GetComponent<DriveVehicle>().Init();
            player.Init();
            GameManager.instance.ReInit();
            FindObjectOfType<CameraHandler>().ReInit();
            FindObjectOfType<InputHandler>().ReInit();
            FindObjectOfType<AnimationWeapon>().ReInit();

            Init(false, true);
            CreateAI.inst.CreateObjects(true);
            PoliceManager.inst.canStars = true;
            MinimapIcons();

            ATM[] atms = FindObjectsOfType<ATM>();
            foreach (var item in atms) {
                item.Init();
            }
            GameManager.instance.OnMissions(RepeatMissions.None, -1);

            // The player and car go to the current mission's start positions, not to the save
            // point.
            GameManager.instance.TeleportPlayer(RepeatMissionManager.inst.currentMission.playerPos);
            Instantiate(ourCar, RepeatMissionManager.inst.currentMission.carPos.position, RepeatMissionManager.inst.currentMission.carPos.rotation);
            TakeTank();

            // Time runs again whether or not an ad shows; a shown ad pauses it until it closes.
            Time.timeScale = 1;
            if (AdsManager.Instance != null && !noAD) {
                AdsManager.Instance.ShowAds(Location.Death);
            }

            // This scaled wait holds the fade-out until time runs, so an ad that pauses the game
            // delays it.
            yield return new WaitForSeconds(0.01f);
            blackTime = 1;
            while (blackTime > 0) {
                blackTime -= (d);
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(d);
            }
            blackPanel.gameObject.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Called when the retry is declined: hides the panel, cancels the death sequence and
        /// aborts the mission. Death must have run first so that deathIE is set.
        /// </summary>
        public void StopDeath() {
            repeatPanel.SetActive(false);
            AudioManager.inst.Click();

            StopCoroutine(deathIE);
            RefuseMission();
        }
        /// <summary>
        /// Resuming time lets DeathIE's scaled wait finish, so the death sequence goes on to
        /// restart the mission.
        /// </summary>
        public void RepeatMis() {
            AudioManager.inst.Click();
            repeatPanel.SetActive(false);
            Time.timeScale = 1;
        }
        #region Death
        public void Death() {
            deathIE = DeathIE();
            StartCoroutine(deathIE);
        }

        /// <summary>
        /// Two paths follow. During a mission, the player gets a retry prompt and the mission
        /// restarts from the M_ snapshot. In free roam, the player pays a penalty and respawns at
        /// the save point.
        /// </summary>
        IEnumerator DeathIE() {
            float d = Time.unscaledDeltaTime;
            GameManager.instance.OffGUI();
            CreateAI.inst.CreateObjects(false);

            // After two scaled seconds the game pauses and the repeat panel opens. The next scaled
            // 0.01 s wait then blocks until RepeatMis resumes time, unless StopDeath cancels the
            // sequence.
            if (RepeatMissionManager.inst.missionOn) {
                StartCoroutine(MassiveTextIE("Mission\nFailed"));
                AudioManager.inst.ActionSound(clipLose, 1);
                RepeatMissionManager.inst.StopMission();
                yield return new WaitForSeconds(2);
                Time.timeScale = 0;
                repeatPanel.SetActive(true);
                yield return new WaitForSeconds(0.01f);
            }
            else {
                // Free-roam death reports a failure to MissionController with 0 before the fade.
                StartCoroutine(MassiveTextIE("Wasted"));
                MissionController.inst.MissionFailed(0f);
                yield return new WaitForSeconds(2);
            }

            // Both the step and the wait come from the captured d, so the fade takes about 0.5 s
            // of scaled time.
            blackPanel.gameObject.SetActive(true);
            blackPanel.color = black;
            blackTime = 0;
            while (blackTime < 1) {
                blackTime += d * 2;
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSeconds(d);
            }
            if (player.curState == CharState.car) {
                GameManager.instance.player.GetComponent<DriveVehicle>().FastOut();
            }

            PoliceManager.inst.MinusStar(PoliceManager.inst.stars, false);

            player.GetComponent<DriveVehicle>().Init();
            player.Init();
            GameManager.instance.ReInit();
            // Respawns at the point selected by saveID.
            GameManager.instance.TeleportPlayer(saveID);
            FindObjectOfType<CameraHandler>().ReInit();
            FindObjectOfType<InputHandler>().ReInit();
            FindObjectOfType<AnimationWeapon>().ReInit();
            Minimap.inst.RemoveAll();
            DestroingObjects();

            // Mission path: clears the mission objects, reloads the M_ snapshot, may show an ad,
            // then restarts the current mission.
            if (RepeatMissionManager.inst.missionOn) {
                RepeatMissionManager.inst.MisObjsClear();
                Init(false, true);
                if (AdsManager.Instance != null && !noAD) {
                    AdsManager.Instance.ShowAds(Location.Death);
                }
                yield return new WaitForSeconds(0.01f);
                RepeatMissionManager.inst.StartMission(RepeatMissionManager.inst.currentMission);
            }
            else {
                TakeMoney(-150);
                player.TakeHeal(999);
                Save(false);
                Init(true);
                CreateAI.inst.CreateObjects(true);
                if (AdsManager.Instance != null && !noAD) {
                    AdsManager.Instance.ShowAds(Location.Death);
                }
                yield return new WaitForSeconds(0.01f);
                BlackPanel(false);
            }
        }
        #endregion

        /// <summary>
        /// Equips runtime slot 0, shows only this ID's icon, and fills the magazine plus magazine
        /// reserve magazines. With magazineAmmo 30 and the default 2 the HUD reads 30/60. The have
        /// flags are left unchanged.
        /// </summary>
        public void GiveWeaponForTime(int ID, int magazine = 2) {
            FindObjectOfType<AnimationWeapon>().ReInit();

            player.EquipRuntimeWeapon(0);
            for (int i = 0; i < weapons.Count; i++) {
                if (weapons[i].ID != ID) {
                    weapons[i].weapUI.SetActive(false);
                }
                else {
                    weapons[i].weapUI.SetActive(true);
                }
            }
            for (int i = 0; i < player.runtime.runtime_weapons.Count; i++) {
                if (ID == player.runtime.runtime_weapons[i].w_actual.id) {
                    player.runtime.runtime_weapons[i].curCarrying = player.runtime.runtime_weapons[i].w_actual.magazineAmmo * magazine;
                    player.runtime.runtime_weapons[i].curAmmo = player.runtime.runtime_weapons[i].w_actual.magazineAmmo;
                }
            }
        }

        /// <summary>
        /// Matches by ID in the UI list and by reference among the runtime weapons. An owned weapon
        /// gains one magazine of reserve, while a new one gets a full magazine and keeps its
        /// reserve. The stored total grows by one magazine either way.
        /// </summary>
        public void TakeWeapon(Weapon weap) {
            foreach (UIWeapon w in weapons) {
                if (weap.id == w.ID) {
                    for (int i = 0; i < player.runtime.runtime_weapons.Count; i++) {
                        if (weap == player.runtime.runtime_weapons[i].w_actual) {
                            if (w.have) {
                                player.runtime.runtime_weapons[i].curCarrying += weap.magazineAmmo;
                            } else {
                                player.runtime.runtime_weapons[i].curAmmo = weap.magazineAmmo;
                            }
                        }
                    }
                    w.ammo += weap.magazineAmmo;
                    w.have = true;
                    w.weapUI.SetActive(true);
                }
            }
        }

        /// <summary>
        /// isMagazine counts magazines, otherwise rounds. Three magazines of 30 for an unowned
        /// weapon give curAmmo 30, a reserve increase of 60 and 90 added to the total. With 45
        /// rounds and curAmmo 20 unowned, 65 overflows, so 35 goes to reserve and the magazine is
        /// capped at 30.
        /// </summary>
        public void TakeWeapon(int id, int magazine, bool isMagazine = true) {
            foreach (UIWeapon w in weapons) {
                if (id == w.ID) {
                    for (int i = 0; i < player.runtime.runtime_weapons.Count; i++) {
                        if (id == player.runtime.runtime_weapons[i].w_actual.id) {
                            if (isMagazine) {
                                if (w.have) {
                                    player.runtime.runtime_weapons[i].curCarrying += player.runtime.runtime_weapons[i].w_actual.magazineAmmo * magazine;
                                }
                                else {
                                    player.runtime.runtime_weapons[i].curAmmo = player.runtime.runtime_weapons[i].w_actual.magazineAmmo;
                                    player.runtime.runtime_weapons[i].curCarrying += player.runtime.runtime_weapons[i].w_actual.magazineAmmo * (magazine - 1);
                                }
                                w.ammo += player.runtime.runtime_weapons[i].w_actual.magazineAmmo * magazine;
                            }
                            else {
                                if (w.have) {
                                    player.runtime.runtime_weapons[i].curCarrying += magazine;
                                } else {
                                    player.runtime.runtime_weapons[i].curAmmo += magazine;
                                    if (player.runtime.runtime_weapons[i].curAmmo > player.runtime.runtime_weapons[i].w_actual.magazineAmmo) {
                                        player.runtime.runtime_weapons[i].curCarrying += (player.runtime.runtime_weapons[i].curAmmo - player.runtime.runtime_weapons[i].w_actual.magazineAmmo);
                                        player.runtime.runtime_weapons[i].curAmmo = player.runtime.runtime_weapons[i].w_actual.magazineAmmo;
                                    }
                                }
                                w.ammo += magazine;
                            }
                            // Here ownership is set only when a runtime weapon matched the ID,
                            // unlike the Weapon overload.
                            w.have = true;
                            w.weapUI.SetActive(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first entry with this ID decides the result, and ammo stays 0 unless that weapon is
        /// owned.
        /// </summary>
        public bool HaveWeapon(int id, out int ammo) {
            ammo = 0;

            foreach (UIWeapon w in weapons) {
                if (w.ID == id) {
                    if (w.have) {
                        ammo = w.ammo;
                        return true;
                    }
                    else {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the same magazine-plus-reserve folding as Save without writing PlayerPrefs.
        /// </summary>
        public void UpdateAmmo() {
            for (int i = 0; i < weapons.Count; i++) {
                for (int j = 0; j < player.runtime.runtime_weapons.Count; j++) {
                    if (weapons[i].ID == player.runtime.runtime_weapons[j].w_actual.id) {
                        weapons[i].ammo = (player.runtime.runtime_weapons[j].curAmmo + player.runtime.runtime_weapons[j].curCarrying);
                    }
                }
            }
        }

        /// <summary>
        /// Returns every enabled DestroyGameObject to its pool and calls NeedDestroy on every Item
        /// in the scene.
        /// </summary>
        public void DestroingObjects(bool all = true) {
            foreach (var item in FindObjectsOfType<DestroyGameObject>()) {
                if (all) {
                    if (item.enabled)
                        item.Pooling();
                }
                else {
                    if (item.enabled)
                        item.Pooling();
                }
            }

            foreach (var item in FindObjectsOfType<Item>()) {
                item.NeedDestroy();
            }
        }

        /// <summary>
        /// Spawns the tank only when the "Tank" pref is 1, and registers it with Minimap.AddObject
        /// using 6.
        /// </summary>
        public void TakeTank() {
            if (PlayerPrefs.GetInt("Tank", 0) == 1) {
                GameObject go = Instantiate(tankPref, tankPos.position, tankPos.rotation);
                Minimap.inst.AddObject(go.transform, 6);
            }
        }
    }
}
