/*
 * Drives the in-game pause menu and its side panels. Opening the menu sets timeScale to 0, mutes
 * the SFX mixer group and refreshes a big-map render; the player is saved only when no repeat
 * mission is running and the police stars count is 0. Closing restores time and SFX volume and
 * lets the rate timer show its panel. The free-money panel first runs a web request to check the
 * connection, and it records in PlayerManager whether time was already frozen, so closing the
 * panel only unpauses a pause it made itself.
 */
namespace MyTPS
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Analytics;

    public class GameMenu : MonoBehaviour
    {
        public GameObject menu_UI;
        public GameObject bigCam;
        public GameObject refuseButton;
        public GameObject shopButton;

        public GameObject panelADFree;
        public Text textAD;
        public GameObject watchBtn;
        public GameObject exitPanel;
        public Text textExit;
        public GameObject exitBtn;
        public GameObject menuBtn;
        public GameObject shopIcon;
        /// <summary>
        /// Seconds left before another interstitial may show. It counts down in unscaled time so it
        /// keeps running while timeScale is 0.
        /// </summary>
        float timerAD;
        /// <summary>
        /// Stops a second tap from starting another coroutine while the connection check is still
        /// pending.
        /// </summary>
        bool check;

        void Update()
        {
            // The shop icon is hidden during a repeat mission or while the police stars count is
            // not zero.
            if (RepeatMissionManager.inst.missionOn || PoliceManager.inst.stars != 0)
            {
                shopIcon.SetActive(false);
            }
            else
            {
                shopIcon.SetActive(true);
            }
            if (timerAD > 0)
                timerAD -= Time.unscaledDeltaTime;
        }

        void ShowADs()
        {
            if (!PlayerManager.inst.noAD && AdsManager.Instance && timerAD <= 0)
            {
                // Reset before showing, so menu openings within the next 60 unscaled seconds skip
                // the ad.
                timerAD = 60;
                AdsManager.Instance.ShowChartboost();
            }
        }

        public void MenuUp()
        {
            // The analytics event fires only on the first opening, because the MapBtn preference
            // stays 1 afterwards.
            if (PlayerPrefs.GetInt("MapBtn", 0) == 0)
            {
                PlayerPrefs.SetInt("MapBtn", 1);
                Analytics.CustomEvent("map_button");
            }
            AudioManager.inst.PlayMenuMusic();
            AudioManager.inst.Click();
            // Mutes game sound effects while paused; -80 is the audio mixer's floor, and MenuDown
            // restores the level through Settings.SFXVolumeInGame.
            FindObjectOfType<Settings>().mixer.SetFloat("SFX", -80f);
            PlayerManager.inst.UpdateAmmo();
            if (!RepeatMissionManager.inst.missionOn && PoliceManager.inst.stars == 0)
            {
                PlayerManager.inst.Save(true);
                shopButton.SetActive(true);
            }
            else
            {
                shopButton.SetActive(false);
            }
            refuseButton.SetActive(RepeatMissionManager.inst.missionOn);
            Time.timeScale = 0;
            ScreenForMap();
            menu_UI.SetActive(true);
            ShowADs();
        }

        public void ScreenForMap()
        {
            // Switches the minimap into big-map mode and renders the big camera once by hand while
            // it is active, then turns both back off, so the map is redrawn only when this runs.
            Minimap.inst.ForBigMap(true);
            bigCam.SetActive(true);
            bigCam.GetComponent<Camera>().Render();
            bigCam.SetActive(false);
            Minimap.inst.ForBigMap(false);
        }

        public void MenuDown()
        {
            AudioManager.inst.Click();
            AudioManager.inst.ExitMenu();
            // Undoes the freeze set by MenuUp before gameplay sound is restored.
            Time.timeScale = 1;
            FindObjectOfType<Settings>().SFXVolumeInGame();
            // Each menu close gives the rate timer a chance to act, but it does so only once its
            // own countdown has set rateTime.
            RateGameTimer.inst.StartRatePanel();
            menu_UI.SetActive(false);
        }

        public void CheckVideo()
        {
            if (!check)
            {
                check = true;
                StartCoroutine(CheckInternetConnection());
            }
        }

        IEnumerator CheckInternetConnection()
        {
            WWW www = new WWW("http://google.com");
            yield return www;
            // Only the error field is used; any error counts as offline.
            bool offline = www.error != null;
            www.Dispose();
            // If time is already frozen, the panel came from the pause menu, and the flag tells
            // CloseFreePanel to leave it paused; otherwise this pauses the game itself.
            if (Time.timeScale == 0)
            {
                PlayerManager.inst.freeMoneyFromMenu = true;
            }
            else
            {
                PlayerManager.inst.freeMoneyFromMenu = false;
                Time.timeScale = 0;
            }
            AudioManager.inst.Click();
            // The watch button appears only when online, an ad manager exists and it reports a
            // video ready; otherwise the same panel shows the try-later message.
            if (!offline && AdsManager.Instance && AdsManager.Instance.CheckVideo())
            {
                textAD.text = "Watch AD\nfor money!";
                watchBtn.SetActive(true);
            }
            else
            {
                textAD.text = "No video. Try again later.";
                watchBtn.SetActive(false);
            }
            panelADFree.SetActive(true);
            // Cleared only after the panel is shown, so CheckVideo accepts a new tap from here on.
            check = false;
        }

        public void FreeMoney()
        {
            AudioManager.inst.Click();
            PlayerManager.inst.freeMoney = true;
            if (AdsManager.Instance != null)
            {
                AdsManager.Instance.ShowAdsReward();
            }
            if (GameManager.instance)
                GameManager.instance.stopPanel.SetActive(true);
            panelADFree.SetActive(false);
        }

        public void CloseFreePanel()
        {
            AudioManager.inst.Click();
            // Unpauses only when this panel did the pausing, as recorded in
            // CheckInternetConnection.
            if (!PlayerManager.inst.freeMoneyFromMenu)
                Time.timeScale = 1;
            panelADFree.SetActive(false);
        }

        public void WatchAD()
        {
            if (AdsManager.Instance != null)
            {
                AdsManager.Instance.ShowAdsReward();
            }
            if (GameManager.instance)
                GameManager.instance.stopPanel.SetActive(true);
            PlayerManager.inst.panelAD.SetActive(false);
        }

        public void CloseAD()
        {
            AudioManager.inst.Click();
            PlayerManager.inst.panelAD.SetActive(false);
            // Unlike CloseFreePanel, this always sets timeScale back to 1.
            Time.timeScale = 1;
        }

        public void OpenExitMenu(bool exit)
        {
            AudioManager.inst.Click();
            // One panel serves both choices: true shows the quit button with Exit text, and false
            // shows the main-menu button instead.
            if (exit)
            {
                textExit.text = "Exit";
                exitBtn.SetActive(true);
                menuBtn.SetActive(false);
            }
            else
            {
                textExit.text = "Main Menu";
                exitBtn.SetActive(false);
                menuBtn.SetActive(true);
            }
            exitPanel.SetActive(true);
        }

        public void OpenAchiv()
        {
            AudioManager.inst.Click();
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.ShowAchievements();
            }
        }

        public void OpenLeadBoard()
        {
            AudioManager.inst.Click();
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.ShowLeaderboards();
            }
        }

        public void Exit()
        {
            Application.Quit();
        }

        public void MainMenu()
        {
            // timeScale carries over between scenes, so it is reset before loading or the next
            // scene would start frozen.
            Time.timeScale = 1;
            LoadingManager.LoadScene(1);
        }
    }
}
