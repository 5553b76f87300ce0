/*
 * Runs the repeatable side missions. StartMission finds the configured entry whose ID matches,
 * stores its return positions in currentMission, and starts the coroutine for that mission type,
 * keeping the handle in curMission so StopMission can halt it. Each coroutine fades the screen,
 * clears the world when second is still false, and spawns its objects into missionObjects. It then
 * polls the public fields trig, takeWeapon, hits, counter, timer and the checkpoint flag lists,
 * which this class only resets, so outside code must set them, before it calls
 * PlayerManager.MissionSuccess. Update counts the shared timer down, and the arena helpers feed
 * extra people and cars into a running Carmageddon round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyTPS.Missions;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace MyTPS
{
    public class RepeatMissionManager : MonoBehaviour
    {
        /// <summary>
        /// Singleton handle assigned in Awake and cleared in OnDestroy. If several instances wake,
        /// the last Awake wins.
        /// </summary>
        public static RepeatMissionManager inst;
        /// <summary>
        /// Holds the type and ID of the running mission and its car and player return positions.
        /// The replay overload of StartMission reads it, and the arena helpers index
        /// missions_Carmageddon with its missionID.
        /// </summary>
        public CurrentMission currentMission = new CurrentMission();
        /// <summary>
        /// StartMission sets missionOn and clears missionStop. StopMission sets missionStop, and so
        /// do the theft and trailer coroutines once their goal is met. Every mission coroutine sets
        /// second, so later starts skip the initial blackout-and-clear branch.
        /// </summary>
        [HideInInspector] public bool missionOn, missionStop, second;

        /// <summary>
        /// One entry per checkpoint-driving mission. StartMission selects entries by their ID
        /// field, not by their list position.
        /// </summary>
        [Space(5), Header("Car Points")] public List<CarPoints> missions_CarPoints;

        /// <summary>
        /// Spawned once per shooting-range target; each copy gets a TargetAI that is initialised
        /// with speed, direction and lifetime.
        /// </summary>
        [Header("Shooting Range"), Space(5)] public GameObject targetTire;
        /// <summary>
        /// range_player_pos is where the player is teleported for the range. The end_ pair becomes
        /// the mission's return positions and is passed to MissionSuccess, because ShootingRange
        /// entries carry no positions of their own.
        /// </summary>
        public Transform range_player_pos, end_range_player_pos, end_range_car_pos;
        /// <summary>
        /// Indexed by each range target's ID, so every target ID used in missions_Range must be
        /// below this list's count.
        /// </summary>
        public List<Transform> tireSpawns;
        public List<ShootingRange> missions_Range;

        [Space(5), Header("Heli Points")] public List<HeliPoints> missions_HeliPoints;

        /// <summary>
        /// On first use this object gets a WaitTakeWeapon component if it does not already have
        /// one. Later runs reuse that component.
        /// </summary>
        [Header("Sniper")] [Space(5)] public GameObject weaponUI_sniper;
        public List<Sniper> missions_Sniper;

        [Space(5), Header("Car Theft On Point")]
        public GameObject cartheft_key;

        public List<CarTheftOnPoint> missions_CarTheft;
        [Header("Car Theft Underway")] [Space(5)]
        public List<CarTheftUnderway> missions_CarTheft_Way;

        [Space(5), Header("Trailer")] public List<Trailer> missions_Trailer;

        [Header("RPG")] [Space(5)] public GameObject weaponUI_rpg;
        public List<RPG> missions_RPG;

        [Space(5), Header("KillingBandits")] public List<KillingBandits> missions_Bands;

        /// <summary>
        /// A copy is dropped at a random arena point each time kitTimer goes below zero during a
        /// Carmageddon round.
        /// </summary>
        [Space(5), Header("Carmageddon")]
        public GameObject CarHeal;

        /// <summary>
        /// Its first child must hold the remaining-time Text and its second child the hit-count
        /// Text. It is shown only while the arena round runs, and StopMission hides it again.
        /// </summary>
        public GameObject arenaTimer;
        public List<Carmageddon> missions_Carmageddon;
        [Header("BattleHelic")] [Space(5)] 
        public GameObject heliBar;
        public List<BattleHelic> missions_BattleHelic;
        [Header("Tanks")][Space(5)]
        public List<TankVsTanks> missions_Tanks;
        
        /// <summary>
        /// Scratch reference to the object most recently instantiated or taken from the pool. Every
        /// coroutine and helper overwrites it, so it is only meaningful right after it is assigned.
        /// </summary>
        GameObject go;
        /// <summary>
        /// Every object a mission spawns that must be removed later. Awake replaces any list
        /// assigned in the inspector with an empty one, and MisObjsClear and DelMisObj destroy the
        /// entries.
        /// </summary>
        [Header("Mission Objects"), Space(10)] public List<GameObject> missionObjects;
        /// <summary>
        /// Only the most recently started mission coroutine is kept here, and that is the one
        /// StopMission passes to StopCoroutine.
        /// </summary>
        private IEnumerator curMission;
        /// <summary>
        /// Goal flag that the theft, trailer, helicopter, RPG and bandit loops poll. Each coroutine
        /// sets it to false before it waits, so a stale true from an earlier mission cannot end a
        /// new stage at once.
        /// </summary>
        [HideInInspector] public bool trig;

        /// <summary>
        /// Cleared by ShootingRange, Sniper and RPG before they hand out the weapon; each then
        /// waits frame by frame until it becomes true.
        /// </summary>
        [HideInInspector] public bool takeWeapon;
        /// <summary>
        /// Tallies whose meaning depends on the mission. The range counts target hits. Sniper and
        /// RPG wait until counter reaches waves and pay 100 per hit. KillingBandits adds each
        /// spawned enemy to counter and waits until hits catches up. Carmageddon pays 30 per
        /// counter. Tanks waits until counter equals the enemy tank count.
        /// </summary>
        [HideInInspector] public int hits, counter;

        /// <summary>
        /// Seconds left, decremented in Update while timerOnDeath or timerOnSpawn is set. CarPoints
        /// starts it at 30 and adds 10 per checkpoint reached. The spawn modes let it fall below
        /// zero.
        /// </summary>
        [HideInInspector] public float timer;
        /// <summary>
        /// Repair-kit countdown used only in the arena round. Carmageddon spawns a CarHeal copy
        /// when it goes below zero and then resets it to 30.
        /// </summary>
        private float kitTimer;
        /// <summary>
        /// These flags select Update's mode. timerOnDeath kills the player when timer reaches zero,
        /// timerOnSpawn only counts timer down, and timerArenaSpawn additionally runs kitTimer.
        /// </summary>
        private bool timerOnDeath, timerOnSpawn, timerArenaSpawn;



        private void OnDestroy()
        {
            // Clears the static handle so that code checking inst sees null once this manager is
            // destroyed.
            inst = null;
        }

        private void Awake()
        {
            inst = this;
            // Starts each scene with an empty list, discarding whatever the inspector held.
            missionObjects = new List<GameObject>();
        }

        /// <summary>
        /// Halts the running mission. It sets missionStop, turns off the navigation arrow and all
        /// three timer modes, stops the coroutine held in curMission, and then hides the objects
        /// specific to the current mission type. It does not destroy spawned objects; MisObjsClear
        /// does that.
        /// </summary>
        public void StopMission()
        {
            // GivePeopleToArenaIE checks this flag after its delay, so arena people queued before
            // the stop are not spawned.
            missionStop = true;
            NavigationArrow.inst.RotateOnOff(null, false);
            timerOnDeath = false;
            timerOnSpawn = false;
            timerArenaSpawn = false;
            // The coroutine's remaining steps never run after this call, including its cleanup
            // lines and MissionSuccess, which is why the per-type restore below is needed.
            StopCoroutine(curMission);
            switch (currentMission.repeatMission)
            {
                case RepeatMissions.None:
                    break;
                case RepeatMissions.CarPoints:
                {
                    // Only the mission type is consulted here, so the checkpoints of every
                    // CarPoints entry are hidden, not just those of the running one.
                    foreach (var mission in missions_CarPoints)
                    {
                        foreach (var points in mission.carpoints_points)
                        {
                            points.SetActive(false);
                        }
                    }
                    timerOnDeath = false;
                    break;
                }
                case RepeatMissions.CarTheftOnPoint:
                    foreach (var mission in missions_CarTheft)
                    {
                        mission.cartheft_trig.SetActive(false);
                    }
                    break;
                case RepeatMissions.CarTheftUnderway:
                    foreach (var mission in missions_CarTheft_Way)
                    {
                        mission.cartheft_trig.SetActive(false);
                    }
                    break;
                case RepeatMissions.ShootingRange:
                    break;
                case RepeatMissions.KillingBandits:
                    break;
                case RepeatMissions.RPG:
                    break;
                case RepeatMissions.Sniper:
                    break;
                case RepeatMissions.HeliPoints:
                    foreach (var mission in missions_HeliPoints)
                    {
                        foreach (var points in mission.helic_points)
                        {
                            points.SetActive(false);
                        }
                    }
                    break;
                case RepeatMissions.Trailer:
                    break;
                case RepeatMissions.Carmageddon:
                {
                    // Reverses what Carmageddon did at its start: outVeh is shown again, the timer
                    // UI is hidden, and the pooled arena people are cleared.
                    GameManager.instance.outVeh.SetActive(true);
                    arenaTimer.SetActive(false);
                    PoolerForAI.instance.ClearPoolArena();
                    break;
                }
                case RepeatMissions.BattleHelic:
                    // Hides the helicopter bar when a BattleHelic mission is halted.
                    heliBar.SetActive(false);
                    break;
                case RepeatMissions.Tanks:
                {
                    // Shows outTank again, which Tanks hid when the mission began.
                    GameManager.instance.outTank.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Records the mission type and ID, then scans the matching list and starts a coroutine for
        /// each entry whose ID equals the argument. If no entry matches, no coroutine starts, yet
        /// missionOn is still set. If two entries share an ID, both start and curMission keeps only
        /// the last.
        /// </summary>
        public void StartMission(RepeatMissions mission, int ID)
        {
            missionOn = true;
            missionStop = false;
            currentMission.repeatMission = mission;
            currentMission.missionID = ID;
            switch (mission)
            {
                case RepeatMissions.CarPoints:
                    foreach (var carpoints in missions_CarPoints)
                    {
                        if (carpoints.ID == ID)
                        {
                            // Builds a fresh flag list with one false per checkpoint. For example,
                            // 4 points give [false, false, false, false]. The coroutine waits on
                            // each flag in order, and outside code sets it to true when that
                            // checkpoint is reached.
                            carpoints.mis_carpoints_points = new List<bool>();
                            for (int i = 0; i < carpoints.carpoints_points.Length; i++)
                            {
                                carpoints.mis_carpoints_points.Add(false);
                            }
                            currentMission.carPos = carpoints.carpoints_our_car_pos;
                            currentMission.playerPos = carpoints.carpoints_player_pos;
                            curMission = CarPoints(carpoints);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.CarTheftOnPoint:
                    foreach (var cartheft in missions_CarTheft)
                    {
                        if (cartheft.ID == ID)
                        {
                            currentMission.carPos = cartheft.cartheft_our_car_pos;
                            currentMission.playerPos = cartheft.cartheft_player_pos;
                            curMission = CarTheftOnPoint(cartheft);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.CarTheftUnderway:
                    foreach (var cartheft in missions_CarTheft_Way)
                    {
                        if (cartheft.ID == ID)
                        {
                            currentMission.carPos = cartheft.cartheft_our_car_pos;
                            currentMission.playerPos = cartheft.cartheft_player_pos;
                            curMission = CarTheftUnderway(cartheft);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.ShootingRange:
                    foreach (var shootingrange in missions_Range)
                    {
                        if (shootingrange.ID == ID)
                        {
                            // Range entries have no positions of their own, so the shared end
                            // transforms become the return positions.
                            currentMission.carPos = end_range_car_pos;
                            currentMission.playerPos = end_range_player_pos;
                            curMission = ShootingRange(shootingrange);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.KillingBandits:
                    foreach (var bandits in missions_Bands)
                    {
                        if (bandits.ID == ID)
                        {
                            currentMission.carPos = bandits.bands_end_car_pos;
                            currentMission.playerPos = bandits.bands_end_player_pos;
                            curMission = KillingBandits(bandits);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.RPG:
                    foreach (var rpg in missions_RPG)
                    {
                        if (rpg.ID == ID)
                        {
                            currentMission.carPos = rpg.rpg_end_car_pos;
                            currentMission.playerPos = rpg.rpg_end_player_pos;
                            curMission = RPG(rpg);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.Sniper:
                    foreach (var sniper in missions_Sniper)
                    {
                        if (sniper.ID == ID)
                        {
                            currentMission.carPos = sniper.sniper_end_car_pos;
                            currentMission.playerPos = sniper.sniper_end_player_pos;
                            curMission = Sniper(sniper);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.HeliPoints:
                    foreach (var helipoints in missions_HeliPoints)
                    {
                        if (helipoints.ID == ID)
                        {
                            // Resets the helicopter checkpoint flags in the same way as for
                            // CarPoints, with one false per point.
                            helipoints.mis_helic_points = new List<bool>();
                            for (int i = 0; i < helipoints.helic_points.Length; i++)
                            {
                                helipoints.mis_helic_points.Add(false);
                            }
                            currentMission.carPos = helipoints.helic_our_car_pos;
                            currentMission.playerPos = helipoints.helic_player_pos;
                            curMission = HeliPoints(helipoints);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.Trailer:
                    foreach (var trailers in missions_Trailer)
                    {
                        if (trailers.ID == ID)
                        {
                            currentMission.carPos = trailers.trailer_our_car_pos;
                            currentMission.playerPos = trailers.trailer_player_pos;
                            curMission = Trailer(trailers);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.Carmageddon:
                    foreach (var carmageddons in missions_Carmageddon)
                    {
                        if (carmageddons.ID == ID)
                        {
                            currentMission.carPos = carmageddons.end_car_pos;
                            currentMission.playerPos = carmageddons.end_player_pos;
                            curMission = Carmageddon(carmageddons);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.BattleHelic:
                    foreach (var battleHelics in missions_BattleHelic)
                    {
                        if (battleHelics.ID == ID)
                        {
                            currentMission.carPos = battleHelics.end_car_pos;
                            currentMission.playerPos = battleHelics.end_player_pos;
                            curMission = BattleHelic(battleHelics);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                case RepeatMissions.Tanks:
                    foreach (var tanks in missions_Tanks)
                    {
                        if (tanks.ID == ID)
                        {
                            currentMission.carPos = tanks.end_car_pos;
                            currentMission.playerPos = tanks.end_player_pos;
                            curMission = Tanks(tanks);
                            StartCoroutine(curMission);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public void StartMission(CurrentMission cm)
        {
            // Replays a mission from a stored record, using its type and ID, through the main
            // overload.
            StartMission(cm.repeatMission, cm.missionID);
        }

        /// <summary>
        /// Timed checkpoint drive. The player is put straight into a spawned car and starts with 30
        /// seconds. Each checkpoint is shown in turn and waited on, and reaching it adds 10
        /// seconds. Update kills the player if the timer runs out. For example, reaching the first
        /// point after 12 seconds leaves 18, then 28 after the bonus. The 2.5-second message pause
        /// also counts against the clock.
        /// </summary>
        private IEnumerator CarPoints(CarPoints cp)
        {
            Analytics.CustomEvent("mis_CarPoints_start");
            // The first start fades to black and clears the world. A repeat start only recreates
            // AI objects and keeps the world as it is.
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                // Realtime waits still elapse when Time.timeScale is 0, so the clearing always
                // happens behind the fully black panel.
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            // The car is registered in missionObjects so that MisObjsClear removes it later.
            // FastIn then seats the player in it.
            go = Instantiate(cp.carpoints_car, cp.carpoints_car_pos.position, cp.carpoints_car_pos.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Car, go);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSeconds(.5f);
            
            yield return new WaitForSeconds(1);
            // Death mode begins only after the 1.5 seconds of waiting above, so that time costs
            // nothing.
            timer = 30;
            timerOnDeath = true;
            for (int i = 0; i < cp.carpoints_points.Length; i++)
            {
                cp.carpoints_points[i].SetActive(true);
                Minimap.inst.AddObject(cp.carpoints_points[i].transform, 3);
                NavigationArrow.inst.RotateOnOff(cp.carpoints_points[i].transform, true);
                // The message is chosen by position. The first point gets the time warning, later
                // points get "New point", and the last gets "Last point". With a single point the
                // i == 0 branch wins, so the last-point text is never shown.
                if (i == 0)
                {
                    PlayerManager.inst.TextMessage(timer, "Time is limited, let's go!", true);
                }
                else if (i != cp.mis_carpoints_points.Count-1)
                {
                    PlayerManager.inst.TextMessage(timer, "New point, let's go!", true);
                }
                else
                {
                    PlayerManager.inst.TextMessage(timer, "Last point, let's go!", true);
                }
                yield return new WaitForSeconds(2.5f);
                // Polls the flag about once per frame and rewrites the message with the seconds
                // rounded up. For example, 12.3 seconds left shows "13...".
                while (!cp.mis_carpoints_points[i])
                {
                    PlayerManager.inst.message.GetComponentInChildren<Text>().text = Mathf.CeilToInt(timer) + "...";
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                cp.carpoints_points[i].SetActive(false);
                Minimap.inst.RemoveObject(cp.carpoints_points[i].transform);
                // The 10-second bonus is also added after the last point, but timerOnDeath is
                // cleared right after the loop, so it has no effect there.
                timer += 10;
            }
            timerOnDeath = false;
            PlayerManager.inst.StopMes(0);
            NavigationArrow.inst.RotateOnOff(null, false);
            yield return new WaitForSeconds(.5f);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_CAR_POINTS");
            }
            Analytics.CustomEvent("mis_CarPoints_end");
            PlayerManager.inst.MissionSuccess(cp.money, currentMission.repeatMission, cp.ID, cp.carpoints_player_pos, cp.carpoints_our_car_pos, true);
        }

        /// <summary>
        /// Gives the player a weapon for the range and waits until it is taken. It then counts down
        /// from 3 and spawns every configured target in order with its own delay. It waits 3
        /// seconds, reports the hits, restores the default weapon, and pays one of three tiers
        /// depending on the hit ratio.
        /// </summary>
        private IEnumerator ShootingRange(ShootingRange sr)
        {
            Analytics.CustomEvent("mis_ShootingRange_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
                // AI is recreated only on the first start; a repeat start makes no CreateAI call
                // here.
                CreateAI.inst.CreateObjects(false);
            }
            second = true;
            // Both values are reset before the teleport so that hits or a weapon pickup left from
            // an earlier mission cannot count.
            hits = 0;
            takeWeapon = false;
            // Adds the component only when it is missing, so repeated runs never stack duplicates
            // on the weapon UI.
            if (!sr.weaponUI.GetComponent<WaitTakeWeapon>()) sr.weaponUI.AddComponent<WaitTakeWeapon>();
            GameManager.instance.TeleportPlayer(range_player_pos);

            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.GiveWeaponForTime(sr.weaponID, 10);
            yield return new WaitForSeconds(1f);
            // Only weapon IDs 1, 11 and 15 get a prompt and a weapon-animation setup. Any other ID
            // goes straight to waiting for takeWeapon without a message.
            switch (sr.weaponID)
            {
                case 1:
                    PlayerManager.inst.TextMessage(6, "Take pistol and get ready", true);
                    FindObjectOfType<AnimationWeapon>().WeaponType();
                    FindObjectOfType<AnimationWeapon>().Pistols();
                    break;
                case 11:
                    PlayerManager.inst.TextMessage(6, "Take AK-47 and get ready", true);
                    FindObjectOfType<AnimationWeapon>().WeaponType();
                    FindObjectOfType<AnimationWeapon>().Light();
                    break;
                case 15:
                    PlayerManager.inst.TextMessage(6, "Take sniper rifle and get ready", true);
                    FindObjectOfType<AnimationWeapon>().WeaponType();
                    FindObjectOfType<AnimationWeapon>().Light();
                    break;
            }
            while ( !takeWeapon)
            {
                yield return null;
            }
            yield return new WaitForSeconds(.5f);
            PlayerManager.inst.StopMes(0);
            yield return new WaitForSeconds(.6f);
            // One 5-second message whose text is swapped in place to "2...", "1..." and "Start!"
            // at 1.5, 2.5 and 3.5 seconds.
            PlayerManager.inst.TextMessage(5, "3...", true);
            yield return new WaitForSeconds(1.5f);
            PlayerManager.inst.message.GetComponentInChildren<Text>().text = "2...";
            yield return new WaitForSeconds(1f);
            PlayerManager.inst.message.GetComponentInChildren<Text>().text = "1...";
            yield return new WaitForSeconds(1f);
            PlayerManager.inst.message.GetComponentInChildren<Text>().text = "Start!";
            // Each target spawns at tireSpawns[target.ID]. It moves along that spawn point's
            // forward vector scaled by the target's direction, so a negative value sends it the
            // other way. The loop then waits timeToNext before the next target.
            for (int i = 0; i < sr.targets.Count; i++)
            {
                go = Instantiate(targetTire, tireSpawns[sr.targets[i].ID].position, tireSpawns[sr.targets[i].ID].rotation);
                go.GetComponent<TargetAI>().Init(sr.targets[i].speedMove, tireSpawns[sr.targets[i].ID].forward * sr.targets[i].direction, sr.targets[i].lifeTime);
                missionObjects.Add(go);
                yield return new WaitForSeconds(sr.targets[i].timeToNext);
            }
            // Gives the last targets 3 seconds to be hit before the score is shown.
            yield return new WaitForSeconds(3);
            PlayerManager.inst.TextMessage(3, hits + " hits in the target from " + sr.targets.Count, true);
            yield return new WaitForSeconds(4);
            // Switches back to weapon slot 0 and reinitialises the weapon animation and the player
            // before the payout.
            PlayerManager.inst.player.EquipRuntimeWeapon(0);
            FindObjectOfType<AnimationWeapon>().ReInit();
            PlayerManager.inst.Init(false, true);
            int money;
            // The thresholds are truncated to int. With 12 targets and money 300, full pay needs
            // (int)(12 × 0.8333333) = 9 hits, because the product is 9.9999996. From 6 to 8 hits
            // pays (int)(300 × 0.6666667) = 200. Fewer than 6 pays 100.
            if (hits >= (int) (sr.targets.Count * .8333333f))
            {
                money = sr.money;
            }
            else if (hits >= (int) (sr.targets.Count * .5f))
            {
                money = (int) (sr.money * .6666667f);
            }
            else
            {
                money = (int) (sr.money * .33333334f);
            }
            Analytics.CustomEvent("mis_ShootingRange_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_SHOOTING_RANGE");
            }
            PlayerManager.inst.MissionSuccess(money, currentMission.repeatMission, sr.ID, end_range_player_pos,
                end_range_car_pos, false);
        }

        /// <summary>
        /// Helicopter version of the checkpoint run, without a time limit. The player is put into a
        /// spawned helicopter and each point is shown and waited on in order until all are reached.
        /// The mission then pays hp.money.
        /// </summary>
        private IEnumerator HeliPoints(HeliPoints hp)
        {
            Analytics.CustomEvent("mis_HeliPoints_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            go = Instantiate(hp.helic, hp.helic_pos.position, hp.helic_pos.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Heli, go);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSeconds(.5f);
            yield return new WaitForSeconds(1);
            for (int i = 0; i < hp.helic_points.Length; i++)
            {
                hp.helic_points[i].SetActive(true);
                Minimap.inst.AddObject(hp.helic_points[i].transform, 3);
                NavigationArrow.inst.RotateOnOff(hp.helic_points[i].transform, true);
                if (i == 0)
                {
                    PlayerManager.inst.TextMessage(4, "Higher and higher, let's go!", true);
                } 
                else if (i != hp.mis_helic_points.Count-1)
                {
                    PlayerManager.inst.TextMessage(4, "New point, let's go!", true);
                }
                else
                {
                    PlayerManager.inst.TextMessage(4, "Last point, let's go!", true);
                }
                // There is no timer, so this waits indefinitely until outside code marks the point
                // as reached.
                while (!hp.mis_helic_points[i])
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                hp.helic_points[i].SetActive(false);
                Minimap.inst.RemoveObject(hp.helic_points[i].transform);
            }
            PlayerManager.inst.StopMes(0);
            NavigationArrow.inst.RotateOnOff(null, false);
            yield return new WaitForSeconds(.5f);
            Analytics.CustomEvent("mis_HeliPoints_end");
            PlayerManager.inst.MissionSuccess(hp.money, currentMission.repeatMission, hp.ID, hp.helic_player_pos, hp.helic_our_car_pos, true);
        }

        /// <summary>
        /// Sniper waves. Each wave picks a route and a target prefab that differ from the previous
        /// wave's choices. It spawns the target at the route's first point, hands it the route, and
        /// waits 2 seconds before the next wave. After the last spawn it waits until counter
        /// reaches waves, then pays 100 per hit.
        /// </summary>
        private IEnumerator Sniper(Sniper s)
        {
            Analytics.CustomEvent("mis_Sniper_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            // The tallies and the pickup flag are reset before the weapon is offered, so values
            // from earlier missions are discarded.
            counter = 0;
            hits = 0;
            takeWeapon = false;
            if (!weaponUI_sniper.GetComponent<WaitTakeWeapon>()) weaponUI_sniper.AddComponent<WaitTakeWeapon>();
            GameManager.instance.TeleportPlayer(s.sniper_player_pos);
            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            // Always offers weapon 15 with the same rifle prompt and animation that ShootingRange
            // uses for that ID.
            PlayerManager.inst.GiveWeaponForTime(15, 10);
            yield return new WaitForSeconds(1f);
            PlayerManager.inst.TextMessage(5, "Take sniper rifle and get ready", true);
            FindObjectOfType<AnimationWeapon>().WeaponType();
            FindObjectOfType<AnimationWeapon>().Light();
            
            while (!takeWeapon)
            {
                yield return null;
            }
            int beforeValueWay = -1;
            int randomWay = -1;
            int beforeValueTarget = -1;
            int randomTarget = -1;
            trig = false;
            for (int i = 0; i < s.waves; i++)
            {
                // Rerolls once per frame until the pick differs from the last one. On the first
                // wave both values are -1, so one roll is taken. With only one route or one
                // target, later waves can never differ, so more than one wave needs at least two
                // of each.
                while (beforeValueWay == randomWay)
                {
                    randomWay = Random.Range(0, s.sniper_ways.Count);
                    yield return null;
                }
                beforeValueWay = randomWay;
                while (beforeValueTarget == randomTarget)
                {
                    randomTarget = Random.Range(0, s.sniper_targets.Count);
                    yield return null;
                }
                beforeValueTarget = randomTarget;
                go = Instantiate(s.sniper_targets[beforeValueTarget],
                    s.sniper_ways[beforeValueWay].points[0].transform.position,
                    s.sniper_ways[beforeValueWay].points[0].transform.rotation);
                missionObjects.Add(go);
                go.GetComponent<AIManager>().InitMission(false, null, 0);
                AIMovepoint aim = go.GetComponent<AIMovepoint>();
                // The route's points, including the spawn point at index 0, are copied into the
                // target's AIMovepoint so that it walks the whole route.
                foreach (var point in s.sniper_ways[beforeValueWay].points)
                {
                    aim.points.Add(point.transform);
                }
                Minimap.inst.AddObject(go.transform, 0);
                // In spawn mode Update only counts this down, giving a 2-second gap plus the
                // 1-second wait below between waves.
                timer = 2;
                timerOnSpawn = true;
                while (timer > 0)
                {
                    yield return null;
                }
                trig = false;
                timerOnSpawn = false;
                yield return new WaitForSeconds(1);
            }
            // The waves are only spawned by this point; the mission ends once outside code has
            // raised counter to the wave count.
            while (counter < s.waves)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            // The pay depends only on hits. For example, 4 hits pay 400, whatever the wave count.
            int money = 100 * hits;
            Analytics.CustomEvent("mis_Sniper_end");
            PlayerManager.inst.player.EquipRuntimeWeapon(0);
            FindObjectOfType<AnimationWeapon>().ReInit();
            PlayerManager.inst.Init(false, true);
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_SNIPER");
            }
            PlayerManager.inst.MissionSuccess(money, currentMission.repeatMission, s.ID, s.sniper_end_player_pos, s.sniper_end_car_pos, false);
        }

        /// <summary>
        /// Steal a parked car guarded by bouncers. A random location supplies the car position and
        /// the guard positions. One guard, chosen at random, carries the key. The gate trigger and
        /// the car are linked, and the mission succeeds once trig becomes true.
        /// </summary>
        private IEnumerator CarTheftOnPoint(CarTheftOnPoint ct)
        {
            Analytics.CustomEvent("mis_CarTheftOnPoint_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            // One location index is used for both the target car and its guards, so they always
            // spawn together.
            int rPos = Random.Range(0, ct.cartheft_target_pos.Count);
            ct.cartheft_trig.SetActive(true);
            // The player's own car is spawned at the return position. It is not added to
            // missionObjects, so MisObjsClear does not remove it.
            Instantiate(PlayerManager.inst.ourCar, ct.cartheft_our_car_pos.position, ct.cartheft_our_car_pos.rotation);
            go = Instantiate(ct.cartheft_targets[Random.Range(0, ct.cartheft_targets.Count)],
                ct.cartheft_target_pos[rPos].car_pos.transform.position,
                ct.cartheft_target_pos[rPos].car_pos.transform.rotation);
            missionObjects.Add(go);
            Minimap.inst.AddObject(go.transform, 3);
            NavigationArrow.inst.RotateOnOff(go.transform, true);
            Transform car = go.transform;
            // The car's CarSafe and the gate trigger both receive this mission's references, so
            // the trigger can recognise the target car.
            car.GetComponent<CarSafe>().ID = ct.ID;
            ct.cartheft_trig.GetComponent<MisTheftGateTrig>().car = car;
            // Picks the index of the guard who will drop the key. That guard gets a DropKey
            // pointing at the car, while every guard's prefab is still chosen independently at
            // random.
            int keyHolder = Random.Range(0, ct.cartheft_target_pos[rPos].bouncers_pos.Count);
            for (int i = 0; i < ct.cartheft_target_pos[rPos].bouncers_pos.Count; i++)
            {
                go = Instantiate(ct.cartheft_bouncers[Random.Range(0, ct.cartheft_bouncers.Count)],
                    ct.cartheft_target_pos[rPos].bouncers_pos[i].transform.position,
                    ct.cartheft_target_pos[rPos].bouncers_pos[i].transform.rotation);
                missionObjects.Add(go);
                go.GetComponent<AIManager>().InitMission(false, null, 0);
                Minimap.inst.AddObject(go.transform, 0);
                if (keyHolder == i)
                {
                    go.AddComponent<DropKey>();
                    go.GetComponent<DropKey>().car = car;
                }
            }
            GameManager.instance.TeleportPlayer(ct.cartheft_player_pos);
            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5, "Take a keys from a guards and steal the car", true);
            trig = false;
            while (!trig)
            {
                yield return null;
            }
            NavigationArrow.inst.RotateOnOff(null, false);
            // missionStop is set here, before MissionSuccess, as soon as the car reaches the gate.
            missionStop = true;
            ct.cartheft_trig.SetActive(false);
            ct.DoorDown();
            Analytics.CustomEvent("mis_CarTheftOnPoint_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_CAR_THEFT_ON_POINT");
            }
            
            PlayerManager.inst.MissionSuccess(ct.money, currentMission.repeatMission, ct.ID, ct.cartheft_player_pos, ct.cartheft_our_car_pos, true);
        }

        /// <summary>
        /// Chase version of the car theft. The target car and its driver are spawned on the road
        /// network at some distance from the player and drive under AI control. The player must
        /// catch the car and bring it to the gate trigger; the wait ends when trig becomes true.
        /// </summary>
        private IEnumerator CarTheftUnderway(CarTheftUnderway ct)
        {
            Analytics.CustomEvent("mis_CarTheftUnderway_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            ct.cartheft_trig.SetActive(true);
            Instantiate(PlayerManager.inst.ourCar, ct.cartheft_our_car_pos.position, ct.cartheft_our_car_pos.rotation);
            // The helper already adds both the car and its driver to missionObjects, so no Add is
            // needed here.
            go = CreateMissionCarWithDriver(ct.cartheft_targets[Random.Range(0, ct.cartheft_targets.Count)],
                ct.cartheft_drivers[Random.Range(0, ct.cartheft_drivers.Count)]);
            Minimap.inst.AddObject(go.transform, 3);
            NavigationArrow.inst.RotateOnOff(go.transform, true);
            Transform car = go.transform;
            car.GetComponent<CarSafe>().ID = ct.ID;
            ct.cartheft_trig.GetComponent<MisTheftGateTrig>().car = car;
            GameManager.instance.TeleportPlayer(ct.cartheft_player_pos);
            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5, "Catch up and steal the car", true);
            trig = false;
            while (!trig)
            {
                yield return null;
            }
            NavigationArrow.inst.RotateOnOff(null, false);
            missionStop = true;
            ct.cartheft_trig.SetActive(false);
            ct.DoorDown();
            Analytics.CustomEvent("mis_CarTheftUnderway_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_CAR_THEFT_UNDERWAY");
            }
            PlayerManager.inst.MissionSuccess(ct.money, currentMission.repeatMission, ct.ID, ct.cartheft_player_pos, ct.cartheft_our_car_pos, true);
        }

        /// <summary>
        /// Two-stage delivery. A trailer spawns at the start position and the player's truck near
        /// the player. After the first trig, a second trailer copy is placed at a random end
        /// position as the delivery marker. The second trig completes the mission.
        /// </summary>
        private IEnumerator Trailer(Trailer tr)
        {
            Analytics.CustomEvent("mis_Trailer_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            Instantiate(tr.trailer_car, tr.trailer_our_car_pos.position, tr.trailer_our_car_pos.rotation);
            go = Instantiate(tr.trailer, tr.trailer_pos_start.position, tr.trailer_pos_start.rotation);
            missionObjects.Add(go);
            Minimap.inst.AddObject(go.transform, 3);
            NavigationArrow.inst.RotateOnOff(go.transform, true);
            GameManager.instance.TeleportPlayer(tr.trailer_player_pos);
            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            trig = false;
            PlayerManager.inst.TextMessage(5, "Get in near car and take the trailer", true);
            while (!trig)
            {
                yield return null;
            }
            // Any of the end transforms can be chosen; trailer_pos_end must not be empty.
            Transform end = tr.trailer_pos_end[Random.Range(0, tr.trailer_pos_end.Length)];
            go = Instantiate(tr.trailer, end.position, end.rotation);
            // The prefab needs a direct child named PointTrailer. Transform.Find returns null
            // otherwise, and reading gameObject then throws. Removing it leaves the copy as a
            // marker only.
            Destroy(go.transform.Find("PointTrailer").gameObject);
            missionObjects.Add(go);
            Minimap.inst.AddObject(go.transform, 3);
            NavigationArrow.inst.RotateOnOff(go.transform, true);
            trig = false;
            PlayerManager.inst.TextMessage(5, "Deliver the trailer to point", true);
            while (!trig)
            {
                yield return null;
            }
            missionStop = true;
            NavigationArrow.inst.RotateOnOff(null, false);
            yield return new WaitForSeconds(1);
            Analytics.CustomEvent("mis_Trailer_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_TRAILER");
            }
            PlayerManager.inst.MissionSuccess(tr.money, currentMission.repeatMission, tr.ID, tr.trailer_player_pos, tr.trailer_our_car_pos, true);
        }

        /// <summary>
        /// RPG waves against bandit vehicles. Police stars are turned off, the weapon is offered,
        /// and each wave spawns a non-aggressive car full of bandits on a route that differs from
        /// the previous one. Each wave lasts at most 10 seconds. The mission waits until counter
        /// reaches waves and pays 100 per hit.
        /// </summary>
        private IEnumerator RPG(RPG r)
        {
            Analytics.CustomEvent("mis_RPG_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            // canStars is switched off for the RPG round; nothing in this method switches it back
            // on.
            PoliceManager.inst.canStars = false;
            hits = 0;
            counter = 0;
            takeWeapon = false;
            if (!weaponUI_rpg.GetComponent<WaitTakeWeapon>()) weaponUI_rpg.AddComponent<WaitTakeWeapon>();
            GameManager.instance.TeleportPlayer(r.rpg_player_pos);
            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.GiveWeaponForTime(18, 999);
            yield return new WaitForSeconds(1f);
            PlayerManager.inst.TextMessage(5, "Take RPG and get ready", true);
            FindObjectOfType<AnimationWeapon>().WeaponType();
            FindObjectOfType<AnimationWeapon>().Heavy();
            while (!takeWeapon)
            {
                yield return null;
            }
            int beforeValueWay = -1;
            int randomWay = -1;
            int beforeValueTarget = -1;
            int randomTarget = -1;
            trig = false;
            for (int i = 0; i < r.waves; i++)
            {
                while (beforeValueWay == randomWay)
                {
                    randomWay = Random.Range(0, r.rpg_ways.Count);
                    yield return null;
                }
                beforeValueWay = randomWay;
                while (beforeValueTarget == randomTarget)
                {
                    randomTarget = Random.Range(0, r.rpg_targets.Count);
                    yield return null;
                }
                beforeValueTarget = randomTarget;
                // The route's points are passed as given, and the car drives them at speed 1.2
                // without aggression.
                CreateMissionCarWithBandits(r.rpg_targets[beforeValueTarget], r.rpg_drivers, r.rpg_ways[beforeValueWay].points, false, 1.2f);
                timer = 10;
                timerOnSpawn = true;
                while (timer > 0)
                {
                    // A wave ends early once hits exceeds the wave's index and trig is set. For
                    // example, wave i = 2 is cut short when hits reaches 3 and trig is true.
                    if (hits > i && trig)
                    {
                        timer = 0;
                    }
                    yield return null;
                }
                // trig is cleared after each wave so the next wave's early-exit test starts clean.
                trig = false;
                timerOnSpawn = false;
                yield return new WaitForSeconds(1);
            }
            
            while (counter < r.waves)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            // As in Sniper, the payout counts hits only; 3 hits pay 300.
            int money = 100 * hits;
            PlayerManager.inst.player.EquipRuntimeWeapon(0);
            FindObjectOfType<AnimationWeapon>().ReInit();
            PlayerManager.inst.Init(false, true);
            Analytics.CustomEvent("mis_RPG_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_RPG");
            }
            PlayerManager.inst.MissionSuccess(money, currentMission.repeatMission, r.ID, r.rpg_end_player_pos, r.rpg_end_car_pos, false);
        }

        /// <summary>
        /// Waves of bandits. carInst cycles 0, 1, 2: two waves of enemies on foot, then one car of
        /// bandits. counter adds up everything spawned, and the mission ends when hits catches up.
        /// For example, 3 waves spawn 1 + 2 + 2 = 5 enemies, so it ends at 5 hits.
        /// </summary>
        private IEnumerator KillingBandits(KillingBandits kb)
        {
            Analytics.CustomEvent("mis_KillingBandits_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            second = true;
            counter = 0;
            hits = 0;
            // Unlike other missions, AI objects are recreated with false on every start, not just
            // the first.
            CreateAI.inst.CreateObjects(false);
            GameManager.instance.TeleportPlayer(kb.bands_player_pos);
            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5, "Get ready, there is a large group of enemies.", true);
            int beforeValueWay = -1;
            int randomWay = -1;
            int beforeValueTarget = -1;
            int randomTarget = -1;
            int carInst = 0;
            trig = false;
            for (int i = 0; i < kb.waves; i++)
            {
                while (beforeValueWay == randomWay)
                {
                    randomWay = Random.Range(0, kb.bands_ways.Count);
                    yield return null;
                }
                beforeValueWay = randomWay;
                while (beforeValueTarget == randomTarget)
                {
                    randomTarget = Random.Range(0, kb.bands_cars.Count);
                    yield return null;
                }
                beforeValueTarget = randomTarget;
                int goPosCounter = 0;
                switch (carInst)
                {
                    case 0:
                    {
                        // The very first wave always spawns exactly one enemy on foot.
                        if (i == 0)
                        {
                            go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                            missionObjects.Add(go);
                            AIManager ai = go.GetComponent<AIManager>();
                            ai.InitMission(false, null, 0);
                            ai.target = GameManager.instance.player;
                            ai.ChangeAIState(AIStates.shoot);
                            Minimap.inst.AddObject(go.transform, 0);
                            counter += 1;
                        }
                        else
                        {
                            // Random.Range(0, 4) returns 0 to 3, so three times in four two
                            // enemies spawn instead of one.
                            if (Random.Range(0, 4) > 0)
                            {
                                go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                                // The second enemy stands at pos_enemies[1], so every route needs
                                // at least two enemy positions.
                                goPosCounter++;
                                missionObjects.Add(go);
                                AIManager ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                // Moves to the next driver prefab for the second enemy, wrapping
                                // at bands_cars.Count. For example, with 3 cars index 2 wraps to
                                // 0. Because this index also selects from bands_drivers, that list
                                // needs at least as many entries as bands_cars.
                                beforeValueTarget++;
                                if (beforeValueTarget == kb.bands_cars.Count)
                                {
                                    beforeValueTarget = 0;
                                }
                                go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                                missionObjects.Add(go);
                                ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                counter += 2;
                            }
                            else
                            {
                                go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                                missionObjects.Add(go);
                                AIManager ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                counter += 1;
                            }
                        }
                        carInst++;
                        break;
                    }
                    case 1:
                    {
                        // The second wave always spawns two enemies on foot; later passes through
                        // this case use the three-in-four roll.
                        if (i == 1)
                        {
                            go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                            goPosCounter++;
                            missionObjects.Add(go);
                            AIManager ai = go.GetComponent<AIManager>();
                            ai.InitMission(false, null, 0);
                            ai.target = GameManager.instance.player;
                            ai.ChangeAIState(AIStates.shoot);
                            Minimap.inst.AddObject(go.transform, 0);
                            beforeValueTarget++;
                            if (beforeValueTarget == kb.bands_cars.Count)
                            {
                                beforeValueTarget = 0;
                            }
                            go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                            missionObjects.Add(go);
                            ai = go.GetComponent<AIManager>();
                            ai.InitMission(false, null, 0);
                            ai.target = GameManager.instance.player;
                            ai.ChangeAIState(AIStates.shoot);
                            Minimap.inst.AddObject(go.transform, 0);
                            counter += 2;
                        }
                        else
                        {
                            if (Random.Range(0, 4) > 0)
                            {
                                go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                                goPosCounter++;
                                missionObjects.Add(go);
                                AIManager ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                beforeValueTarget++;
                                if (beforeValueTarget == kb.bands_cars.Count)
                                {
                                    beforeValueTarget = 0;
                                }
                                go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                                missionObjects.Add(go);
                                ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                counter += 2;
                            }
                            else
                            {
                                go = Instantiate(kb.bands_drivers[beforeValueTarget],
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.position,
                                    kb.bands_ways[beforeValueWay].pos_enemies[goPosCounter].transform.rotation);
                                missionObjects.Add(go);
                                AIManager ai = go.GetComponent<AIManager>();
                                ai.InitMission(false, null, 0);
                                ai.target = GameManager.instance.player;
                                ai.ChangeAIState(AIStates.shoot);
                                Minimap.inst.AddObject(go.transform, 0);
                                counter += 1;
                            }
                        }
                        carInst++;
                        break;
                    }
                    case 2:
                    {
                        // A car wave adds a flat 2 to counter, whatever the number of seats filled
                        // with bandits.
                        CreateMissionCarWithBandits(kb.bands_cars[beforeValueTarget], kb.bands_drivers, kb.bands_ways[beforeValueWay].points, true, 1.2f);
                        carInst = 0;
                        counter += 2;
                        break;
                    }
                }
                timer = 10;
                timerOnSpawn = true;
                while (timer > 0)
                {
                    // A wave is cut short when hits exceeds its index and trig is set, the same
                    // rule as in RPG.
                    if (hits > i && trig)
                    {
                        timer = 0;
                    }
                    yield return null;
                }
                trig = false;
                timerOnSpawn = false;
                yield return new WaitForSeconds(2);
            }

            // Waits until hits is at least counter, that is, until every spawned enemy has been
            // counted as hit.
            while (counter > hits)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            Analytics.CustomEvent("mis_KillingBandits_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_KILLING_BANDITS");
            }
            PlayerManager.inst.MissionSuccess(kb.money, currentMission.repeatMission, kb.ID, kb.bands_end_player_pos,
                kb.bands_end_car_pos, false);
        }

        /// <summary>
        /// Timed arena round of 120 seconds. The player drives cars[0] from startPoints[0] while
        /// three bandit cars and 20 pooled people roam random arena points. A repair kit appears
        /// every 30 seconds, and the timer UI shows time and hits. The mission pays 30 per counter
        /// when time runs out.
        /// </summary>
        private IEnumerator Carmageddon(Carmageddon c)
        {
            Analytics.CustomEvent("mis_Carmageddon_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            second = true;
            CreateAI.inst.CreateObjects(false);
            PoliceManager.inst.canStars = false;
            missionObjects.Add(Instantiate(c.props));
            // cars and startPoints need at least four entries: index 0 for the player and 1 to 3
            // for the bandit cars.
            go = Instantiate(c.cars[0], c.startPoints[0].transform.position, c.startPoints[0].transform.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Car, go);
            // outVeh stays hidden for the round and is shown again at its end or by StopMission.
            GameManager.instance.outVeh.SetActive(false);
            for (int i = 1; i < 4; i++)
            {
                // Each bandit car gets its own start point followed by 9 random arena points,
                // which may repeat, and drives them at speed 5.
                List<GameObject> points = new List<GameObject>();
                points.Add(c.startPoints[i]);
                for (int j = 0; j < 9; j++)
                {
                    points.Add(c.points[Random.Range(0, c.points.Count)]);
                }
                CreateMissionCarWithBandits(c.cars[i], c.drivers, points, false, 5f);
            }
            // The arena pool is filled with 20 people, exactly the number taken from it below.
            PoolerForAI.instance.FillPoolArena(c.people, 20);
            for (int i = 0; i < 20; i++)
            {
                
                go = PoolerForAI.instance.TakeFromPool(PoolObjs.arena, c.points[Random.Range(0, c.points.Count)].transform.position, Quaternion.identity);
                go.GetComponent<AIManager>().InitMission(false, null, 0, true);
                missionObjects.Add(go);
                ArenaPeople ap = go.GetComponent<ArenaPeople>();
                // Every person gets 10 random arena points, which may repeat, as its route.
                for (int j = 0; j < 10; j++)
                {
                    ap.points.Add(c.points[Random.Range(0, c.points.Count)].transform);
                }
            }
            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5, "Start your engine!", true);
            // In spawn mode Update counts timer and kitTimer down without the death rule, so
            // reaching zero ends the round instead of killing the player.
            timer = 120;
            kitTimer = 30;
            timerOnSpawn = true;
            timerArenaSpawn = true;
            counter = 0;
            Text arenaTime = arenaTimer.transform.GetChild(0).GetComponent<Text>();
            Text arenaHits = arenaTimer.transform.GetChild(1).GetComponent<Text>();
            var normal = new Color(.896f, .647f, 0);
            var red = new Color(.802f, .103f, 0);
            arenaTimer.SetActive(true);
            while (timer > 0)
            {
                // The time text turns red for the last 10 seconds and uses the normal colour
                // otherwise.
                if (timer < 10)
                {
                    arenaTime.color = red;
                }
                else
                {
                    arenaTime.color = normal;
                }
                // Checked once per frame, so at most one kit spawns per frame; kitTimer is reset
                // to 30 each time.
                if (kitTimer < 0)
                {
                    kitTimer = 30;
                    go = Instantiate(CarHeal, c.points[Random.Range(0, c.points.Count)].transform.position, Quaternion.identity);
                    missionObjects.Add(go);
                }
                // Formats m:ss. For example, 75.4 gives 75 / 60 = 1 and 75.4 % 60 = 15.4, so
                // "1:15". 64.2 leaves 4.2 seconds, which is padded to "1:04".
                arenaTime.text = ((int)timer / 60) + ":" +
                                 (timer % 60 < 10 ? "0" + (int)(timer % 60) : "" + (int)(timer % 60));
                // counter is always shown with at least two digits, for example "Hits: 07".
                arenaHits.text = "Hits: " + counter.ToString("00");
                yield return null;
            }
            arenaTimer.SetActive(false);
            timerOnSpawn = false;
            timerArenaSpawn = false;
            PoolerForAI.instance.ClearPoolArena();
            GameManager.instance.outVeh.SetActive(true);
            Analytics.CustomEvent("mis_Carmageddon_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_CARMAGEDDON");
            }
            // For example, 7 hits pay 210.
            PlayerManager.inst.MissionSuccess(counter * 30, currentMission.repeatMission, c.ID, c.end_player_pos,
                c.end_car_pos, true);
        }

        /// <summary>
        /// Helicopter boss fight. The helicopter spawns at points[0] and gets two routes: points 1
        /// to 3 flown with nose set, then points 4 onward without it. The player is teleported to
        /// the arena, and the mission succeeds when trig becomes true.
        /// </summary>
        private IEnumerator BattleHelic(BattleHelic bh)
        {
            Analytics.CustomEvent("mis_BattleHelic_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            second = true;
            CreateAI.inst.CreateObjects(false);
            missionObjects.Add(Instantiate(bh.props));
            go = Instantiate(bh.helic, bh.points[0].transform.position, bh.points[0].transform.rotation);
            missionObjects.Add(go);
            Minimap.inst.AddObject(go.transform, 0);
            List<Transform> startPoints = new List<Transform>();
            // Needs at least 4 entries in points; with exactly 4 the second route is empty.
            for (int i = 1; i < 4; i++)
            {
                startPoints.Add(bh.points[i].transform);
            }
            var heliWay1 = new Helicopter.HeliWay();
            heliWay1.nose = true;
            heliWay1.points = new List<Transform>();
            heliWay1.points.AddRange(startPoints);
            go.GetComponent<Helicopter>().ways.Add(heliWay1);
            List<Transform> points = new List<Transform>();
            for (int i = 4; i < bh.points.Count; i++)
            {
                points.Add(bh.points[i].transform);
            }
            var heliWay2 = new Helicopter.HeliWay();
            heliWay2.nose = false;
            heliWay2.points = new List<Transform>();
            heliWay2.points.AddRange(points);
            go.GetComponent<Helicopter>().ways.Add(heliWay2);
            GameManager.instance.TeleportPlayer(bh.player_pos);
            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5, "Defeat helicopter!", true);
            trig = false;
            while (!trig)
            {
                yield return null;
            }

            // A 2-second pause after the goal before the achievement and the payout.
            yield return new WaitForSeconds(2);
            Analytics.CustomEvent("mis_BattleHelic_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_BATTLE_HELIC");
            }
            PlayerManager.inst.MissionSuccess(bh.money, currentMission.repeatMission, bh.ID, bh.end_player_pos, bh.end_car_pos, true);
        }

        /// <summary>
        /// Tank battle. A random layout supplies the player's tank position and the enemy tank
        /// positions. Enemies are copies of the same tank prefab with an AITank added, and the
        /// mission waits until counter equals the number of enemies.
        /// </summary>
        private IEnumerator Tanks(TankVsTanks tvt)
        {
            Analytics.CustomEvent("mis_Tanks_start");
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            // counter is reset before any enemy spawns, so no kills from earlier missions count.
            counter = 0;
            second = true;
            // outTank stays hidden during the fight and is shown again at the end or by
            // StopMission.
            GameManager.instance.outTank.SetActive(false);
            CreateAI.inst.CreateObjects(false);
            PoliceManager.inst.canStars = false;
            int rPos = Random.Range(0, tvt.tanks_pos.Count);
            go = Instantiate(tvt.tank, tvt.tanks_pos[rPos].plTank.transform.position, tvt.tanks_pos[rPos].plTank.transform.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Tank, go);
            for (int i = 0; i < tvt.tanks_pos[rPos].enemyTanks.Count; i++)
            {
                go = Instantiate(tvt.tank, tvt.tanks_pos[rPos].enemyTanks[i].enemy_pos.transform.position,
                    tvt.tanks_pos[rPos].enemyTanks[i].enemy_pos.transform.rotation);
                // The AI is added at runtime, so the one prefab serves both as the player's tank
                // and as an enemy. Each enemy gets the vision value from its own layout slot.
                go.AddComponent<AITank>().Init(tvt.tanks_pos[rPos].enemyTanks[i].vision);
                missionObjects.Add(go);
                Minimap.inst.AddObject(go.transform, 0);
            }

            yield return new WaitForSecondsRealtime(.5f);
            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSecondsRealtime(1f);
            PlayerManager.inst.TextMessage(5, "Destroy enemy tanks", true);
            while (counter < tvt.tanks_pos[rPos].enemyTanks.Count)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);
            GameManager.instance.outTank.SetActive(true);
            Analytics.CustomEvent("mis_Tanks_end");
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_TANKS");
            }
            PlayerManager.inst.MissionSuccess(tvt.money, currentMission.repeatMission, tvt.ID, tvt.end_player_pos, tvt.end_car_pos, true);
        }

        /// <summary>
        /// Runs the shared timer. In death mode the countdown stops at zero and PlayerManager.Death
        /// is called on every frame until timerOnDeath is cleared by StopMission or by CarPoints.
        /// In spawn mode timer can go below zero, which the arena helpers test for.
        /// </summary>
        private void Update()
        {
            if (timerOnDeath)
            {
                if (timer <= 0)
                {
                    PlayerManager.inst.Death();
                }
                else
                {
                    timer -= Time.deltaTime;
                }
            }
            if (timerOnSpawn)
            {
                timer -= Time.deltaTime;
                if (timerArenaSpawn)
                {
                    kitTimer -= Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Destroys every registered object and empties the list. Unity's Destroy takes effect at
        /// the end of the frame, so the objects remain until then.
        /// </summary>
        public void MisObjsClear()
        {
            if (missionObjects.Count != 0)
            {
                foreach (var go in missionObjects)
                {
                    Destroy(go);
                }
                missionObjects.Clear();
            }
        }

        /// <summary>
        /// Destroys and unregisters one object only if it is in the list; an unregistered object is
        /// left alone. The immediate return matters because removing from a list during foreach
        /// would throw on the next iteration.
        /// </summary>
        public void DelMisObj(GameObject go)
        {
            if (missionObjects.Count != 0)
            {
                foreach (var misobj in missionObjects)
                {
                    if (misobj == go)
                    {
                        Destroy(misobj);
                        missionObjects.Remove(misobj);
                        return;
                    }
                }
            }
        }
        
        /// <summary>
        /// Spawns a car with a seated driver on the road network between 200 and 500 units from the
        /// player. It sets the car's AI lane and direction from the chosen node's mode, then
        /// initialises both. The car and the driver are added to missionObjects.
        /// </summary>
        private GameObject CreateMissionCarWithDriver(GameObject car, GameObject driver)
        {
            // The bounds are squared distances, because NodeDistance compares sqrMagnitude. For
            // example, 40000 and 250000 give 200 to 500 units.
            var node = NodeDistance(40000, 250000);
            GameObject vehicle = Instantiate(car, node.transform.position, Quaternion.identity);
            GameObject driv = Instantiate(driver);
            missionObjects.Add(vehicle);
            missionObjects.Add(driv);
            // Any MissionEnemy component is removed from the driver copy.
            if (driv.GetComponent<MissionEnemy>())
            {
                Destroy(driv.GetComponent<MissionEnemy>());
            }
            // Without CarComponents the driver gets no parent, so the local zeroing below puts it
            // at the world origin.
            if(vehicle.GetComponent<CarComponents>())
            {
                driv.transform.parent = vehicle.GetComponent<CarComponents>().sitPoint[0];
                foreach (var door in vehicle.GetComponent<CarComponents>().doors)
                {
                    door.exit.gameObject.SetActive(true);
                }
            }
            driv.transform.localPosition = Vector3.zero;
            driv.transform.localRotation = Quaternion.Euler(Vector3.zero);
            AIVehicle ai = vehicle.GetComponent<AIVehicle>();
            // On a TwoWay node, Random.Range(1, 3) returns 1 or 2 as a coin flip. 1 drives toward
            // nextNode in the Left lane; 2 toward previousNode in the Right lane. Either way the
            // car faces its target first, then TransformPoint shifts it widthDistance along its
            // own sideways axis.
            if (node.mode == "TwoWay")
            {
                if (Random.Range(1, 3) == 1)
                {
                    ai.wayMove = WayMove.Left;
                    ai.myStatue = "NextPoint";
                    vehicle.transform.LookAt(node.nextNode);
                    ai.currentNode = node.transform;
                    ai.nextNode = node.nextNode;
                    ai.lastNode = node.transform;
                    vehicle.transform.position = vehicle.transform.TransformPoint(node.widthDistance, 0, 0);
                }

                else
                {
                    ai.wayMove = WayMove.Right;
                    ai.myStatue = "PreviousPoint";
                    vehicle.transform.LookAt(node.previousNode);
                    ai.currentNode = node.transform;
                    ai.nextNode = node.previousNode;
                    ai.lastNode = node.transform;
                    vehicle.transform.position = vehicle.transform.TransformPoint(node.widthDistance, 0, 0);
                }
            }
            else
            {
                // Other node modes always face nextNode, and the car is shifted sideways by a
                // random amount within half the width on either side. For example, widthDistance 4
                // gives an offset between -2 and 2.
                ai.wayMove = WayMove.Left;
                ai.myStatue = "PreviousPoint";
                vehicle.transform.LookAt(node.nextNode);
                ai.currentNode = node.transform;
                ai.nextNode = node.nextNode;
                ai.lastNode = node.transform;
                vehicle.transform.position =
                    vehicle.transform.TransformPoint(Random.Range(-node.widthDistance, node.widthDistance) / 2, 0, 0);
            }
            // Init runs only after every lane and node field is set, and the driver is bound to
            // the vehicle after that.
            ai.Init();
            driv.GetComponent<AIManager>().InitMission(false, vehicle.transform, 0);
            return vehicle;
        }

        /// <summary>
        /// Collects the nodes whose squared distance from the player lies strictly between the
        /// bounds and returns a random one. If none qualify, it logs and returns any node at
        /// random, so CreateAI.inst.nodes must not be empty.
        /// </summary>
        private Node NodeDistance(float minD, float maxD)
        {
            var list = new List<Node>();
            foreach (var node in CreateAI.inst.nodes)
            {
                var sqrDistance = (GameManager.instance.player.position - node.transform.position).sqrMagnitude;
                if (sqrDistance > minD && sqrDistance < maxD)
                {
                    list.Add(node);
                }
            }
            if (list.Count != 0)
            {
                return list[Random.Range(0, list.Count)];
            }
            Debug.Log("Pizdec blyat suka");
            return CreateAI.inst.nodes[(Random.Range(0, CreateAI.inst.nodes.Count))];
        }

        /// <summary>
        /// Spawns a car that follows a fixed list of mission points, with a random driver prefab in
        /// every seat. It spawns 1 unit above pos[0], aims at pos[1] and starts at point index 1.
        /// All points, including pos[0], are copied into missionPoints. Aggressive cars also get a
        /// minimap marker. pos needs at least two entries.
        /// </summary>
        private void CreateMissionCarWithBandits(GameObject car, List<GameObject> drivers, List<GameObject> pos, bool agr, float speed)
        {
            GameObject vehicle = Instantiate(car, pos[0].transform.position + Vector3.up, Quaternion.identity);
                    vehicle.transform.LookAt(pos[1].transform);
                    // Keeps only the yaw, so a height difference between the first two points
                    // cannot tilt the car.
                    vehicle.transform.eulerAngles = new Vector3(0, vehicle.transform.eulerAngles.y, 0);
                    AIVehicle aiv = vehicle.GetComponent<AIVehicle>();
                    aiv.Init();
                    aiv.misForSpeed = speed;
                    aiv.currentPoint = 1;
                    aiv.nextNode = pos[1].transform;
                    aiv.missionMove = true;
                    foreach (var point in pos)
                    {
                        aiv.missionPoints.Add(point.transform);
                    }
                    if (agr)
                    {
                        Minimap.inst.AddObject(vehicle.transform, 0);
                    }
                    aiv.agression = agr;
                    missionObjects.Add(vehicle);
                    int driverInt = 0;
                    // The seats are read without a null check, so the prefab must have
                    // CarComponents.
                    foreach (var seat in vehicle.GetComponent<CarComponents>().sitPoint)
                    {                                                                       
                        GameObject driver = Instantiate(drivers[Random.Range(0, drivers.Count)]);
                        driver.transform.parent = seat;
                        driver.transform.localPosition = Vector3.zero;
                        driver.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        // driverInt++ gives each seat its own index (0, 1, 2 and so on), passed to
                        // InitMission together with the vehicle.
                        driver.GetComponent<AIManager>().InitMission(false, vehicle.transform, driverInt++);
                        missionObjects.Add(driver);
                        if (driver.GetComponent<MissionEnemy>())
                        {
                            Destroy(driver.GetComponent<MissionEnemy>());
                        }
                    }
                    if (vehicle.GetComponent<CarComponents>())
                    {
                        foreach (var door in vehicle.GetComponent<CarComponents>().doors)
                        {
                            door.exit.gameObject.SetActive(true);
                        }                                          
                    }
        }

        /// <summary>
        /// Returns 10 random arena points, which may repeat. missions_Carmageddon is indexed by
        /// missionID, so each arena entry's list position must equal its ID.
        /// </summary>
        public List<Transform> GetArenaPoints()
        {
            var arena = missions_Carmageddon[currentMission.missionID];
            var points = new List<Transform>();
            for (int i = 0; i < 10; i++)
            {
                points.Add(arena.points[Random.Range(0, arena.points.Count)].transform);
            }
            return points;
        }

        /// <summary>
        /// Public entry that starts the delayed respawn of one arena person; it returns at once.
        /// </summary>
        public void GivePeopleToArena()
        {
            StartCoroutine(GivePeopleToArenaIE());
        }

        private IEnumerator GivePeopleToArenaIE()
        {
            // After half a second, nothing spawns if the round's timer has run out or the mission
            // was stopped. Otherwise one person is taken from the arena pool at a random point and
            // given 10 random waypoints.
            yield return new WaitForSeconds(.5f);
            if (timer < 0 || missionStop)
            {
                yield break;
            }
            var arena = missions_Carmageddon[currentMission.missionID];
            go = PoolerForAI.instance.TakeFromPool(PoolObjs.arena, arena.points[Random.Range(0, arena.points.Count)].transform.position, Quaternion.identity);
            go.GetComponent<AIManager>().InitMission(false, null, 0, true);
            missionObjects.Add(go);
            ArenaPeople ap = go.GetComponent<ArenaPeople>();
            for (int i = 0; i < 10; i++)
            {
                ap.points.Add(arena.points[Random.Range(0, arena.points.Count)].transform);
            }
        }

        /// <summary>
        /// Public entry that starts the delayed spawn of one bandit car; it returns at once.
        /// </summary>
        public void GiveCarToArena()
        {
            StartCoroutine(GiveCarToArenaIE());
        }

        private IEnumerator GiveCarToArenaIE()
        {
            // After 5 seconds the spawn is skipped if the round's timer has already dropped below
            // zero.
            yield return new WaitForSeconds(5f);
            if (timer < 0)
            {
                yield break;
            }
            var arena = missions_Carmageddon[currentMission.missionID];
            List<GameObject> points = new List<GameObject>();
            points.Add(arena.startPoints[Random.Range(0, arena.startPoints.Count)]);
            for (int i = 0; i < 9; i++)
            {
                points.Add(arena.points[Random.Range(0, arena.points.Count)]);
            }
            // Random.Range(1, Count) never returns 0, so cars[0], the player's arena car, is never
            // picked for bandits. Like the opening bandit cars, it drives from a random start
            // point over 9 random points at speed 5.
            CreateMissionCarWithBandits(arena.cars[Random.Range(1, arena.cars.Count)], arena.drivers, points, false, 5f);
            yield return null;
        }
    }
}
