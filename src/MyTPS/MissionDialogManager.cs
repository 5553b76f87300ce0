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

        private bool openP;

        private RepeatMissions warnMis;

        private int warnID;

        private void Start()
        {
            this.shootPanel = this.missionPanel.transform.Find("ShootRange").gameObject;
            this.warningPanel = this.missionPanel.transform.Find("Warning").gameObject;
        }

        public void StartMission(int id)
        {
            this.missionPanel.SetActive(false);
            this.openP = false;
            RepeatMissionManager.inst.StartMission(RepeatMissions.ShootingRange, id);
            AudioManager.inst.Click();
        }

        public void OpenPanel()
        {
            this.shootPanel.SetActive(true);
            this.warningPanel.SetActive(false);
            this.missionPanel.SetActive(true);
            this.openP = true;
            AudioManager.inst.Click();
        }

        public void ClosePanel()
        {
            this.missionPanel.SetActive(false);
            this.openP = false;
            AudioManager.inst.Click();
        }

        public void WarningPanel(RepeatMissions mis, int ID)
        {
            this.warnMis = mis;
            this.warnID = ID;
            this.shootPanel.SetActive(false);
            this.warningPanel.SetActive(true);
            this.missionPanel.SetActive(true);
            AudioManager.inst.Click();
        }

        public void StartWarningMission()
        {
            this.missionPanel.SetActive(false);
            RepeatMissionManager.inst.StartMission(this.warnMis, this.warnID);
            AudioManager.inst.Click();
        }

        public float MissionTimer(int id)
        {
            var result = 120f;
            foreach (var item in this.rooms)
            {
                if (item.ID == id)
                {
                    item.lockImage.SetActive(true);
                    item.timerUI.gameObject.SetActive(true);
                    item.btn.interactable = false;
                    item.timer = 120;
                }
                if (result > item.timer)
                {
                    result = item.timer;
                }
            }
            return result;
        }

        private void Update()
        {
            foreach (var item in this.rooms)
            {
                if (item.lockImage.activeSelf)
                {
                    if (item.timer < 0)
                    {
                        item.lockImage.SetActive(false);
                        item.timerUI.gameObject.SetActive(false);
                        item.btn.interactable = true;
                    }
                    else
                    {
                        item.timer -= Time.deltaTime;

                        if (openP)
                            item.timerUI.text = ((int)item.timer / 60).ToString() + ":" + (((item.timer % 60) < 10) ? "0" + ((int)(item.timer % 60)).ToString() : ((int)(item.timer % 60)).ToString());
                    }
                }
            }
        }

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
