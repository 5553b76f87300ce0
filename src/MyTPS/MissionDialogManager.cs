/*
 * Runs the shooting-range mission menu and a cooldown for each room. OpenPanel shows the range
 * list, and StartMission starts a range by ID. WarningPanel stores a mission and an ID, which
 * StartWarningMission starts after confirmation. MissionTimer locks a room for 120 seconds. Update
 * counts locked rooms down and unlocks each one once its timer drops below zero, refreshing the
 * text only while panelOpen is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{

    public class MissionDialogManager : MonoBehaviour
    {
        public ShootingUI[] rooms;

        public GameObject missionPanel;

        private GameObject shootPanel;

        private GameObject warningPanel;

        private bool panelOpen;

        private RepeatMissions warnMis;

        private int warnID;

        private void Start()
        {
            // Both child panels are found by name under missionPanel; a missing child makes Find
            // return null and this line throw.
            shootPanel = missionPanel.transform.Find("ShootRange").gameObject;
            warningPanel = missionPanel.transform.Find("Warning").gameObject;
        }

        public void StartMission(int id)
        {
            missionPanel.SetActive(false);
            panelOpen = false;
            RepeatMissionManager.inst.StartMission(RepeatMissions.ShootingRange, id);
            AudioManager.inst.Click();
        }

        public void OpenPanel()
        {
            shootPanel.SetActive(true);
            warningPanel.SetActive(false);
            missionPanel.SetActive(true);
            panelOpen = true;
            AudioManager.inst.Click();
        }

        public void ClosePanel()
        {
            missionPanel.SetActive(false);
            panelOpen = false;
            AudioManager.inst.Click();
        }

        public void WarningPanel(RepeatMissions mis, int ID)
        {
            // The pair is kept until StartWarningMission reads it, and a later call overwrites it.
            warnMis = mis;
            warnID = ID;
            // panelOpen is left unchanged here, so the room timers are not refreshed while the
            // warning shows.
            shootPanel.SetActive(false);
            warningPanel.SetActive(true);
            missionPanel.SetActive(true);
            AudioManager.inst.Click();
        }

        public void StartWarningMission()
        {
            missionPanel.SetActive(false);
            RepeatMissionManager.inst.StartMission(warnMis, warnID);
            AudioManager.inst.Click();
        }

        public float MissionTimer(int id)
        {
            // Locks room id, then returns the smallest timer over all rooms, capped at 120.
            // Example: rooms at 120 (just locked) and 45 return 45. A room never locked holds 0,
            // and a room whose lock ran out holds a value below zero; either of these becomes the
            // result.
            var result = 120f;
            foreach (var room in rooms)
            {
                if (room.ID == id)
                {
                    room.lockImage.SetActive(true);
                    room.timerUI.gameObject.SetActive(true);
                    room.btn.interactable = false;
                    room.timer = 120;
                }
                if (result > room.timer)
                {
                    result = room.timer;
                }
            }
            return result;
        }

        private void Update()
        {
            foreach (var room in rooms)
            {
                if (room.lockImage.activeSelf)
                {
                    // A room stops counting once its timer is below zero and keeps that last
                    // value.
                    if (room.timer < 0)
                    {
                        room.lockImage.SetActive(false);
                        room.timerUI.gameObject.SetActive(false);
                        room.btn.interactable = true;
                    }
                    else
                    {
                        room.timer -= Time.deltaTime;

                        if (panelOpen)
                            room.timerUI.text = ((int)room.timer / 60).ToString() + ":" + (((room.timer % 60) < 10) ? "0" + ((int)(room.timer % 60)).ToString() : ((int)(room.timer % 60)).ToString());
                    }
                }
            }
        }

        /// <summary>
        /// One range button with its lock overlay, countdown text and remaining time, matched to
        /// missions by ID.
        /// </summary>
        [Serializable]
        public class ShootingUI
        {
            public Button btn;
            public GameObject lockImage;
            public Text timerUI;
            public int ID;
            [HideInInspector]
            public float timer;
        }
    }
}
