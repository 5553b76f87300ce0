/*
 * Runs the main menu: it fills the UI from saved PlayerPrefs values, starts or resets a game and
 * loads scene 2, and offers a watch-a-video offer for money. The static inst is set in Awake and
 * cleared in OnDestroy. AdsManager reads it to toggle stopPanel and to call FreeMoney when a
 * reward is granted, so a video started through FreeMoneyButton ends back in this class.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS.MainMenu
{
    public class MenuManager : MonoBehaviour
    {
        public static MenuManager inst;

        public AudioSource click;
        public Text buttonText;
        public GameObject newGame;
        public ResourcesManager rm;
        public Text money;
        public GameObject panelADFree;
        public Text textAD;

        public GameObject watchBtn;
        public AudioClip coins;
        public SkinnedMeshRenderer smr;
        public Material[] skines;

        /// <summary>
        /// Remove-ads button; NoAD hides it through its CanvasGroup, so that component must exist
        /// on it.
        /// </summary>
        public GameObject noAD;

        /// <summary>
        /// Overlay shown while an ad plays; AdsManager raises it for interstitials and hides it
        /// after ads and rewards.
        /// </summary>
        public GameObject stopPanel;
        public GameObject privacyPanel;

        public RectTransform tipsTarget;
        public RectTransform itemsTarget;

        /// <summary>
        /// Guards CheckVideo so only one connection check runs at a time.
        /// </summary>
        private bool check;


        void OnDestroy()
        {
            inst = null;
        }
        void Awake()
        {
            inst = this;
            // The remove-ads button shows only if it has not been bought, AdsManager exists and
            // the market is not AppStore.
            if (PlayerPrefs.GetInt("NOAD", 0) == 0 && (bool)AdsManager.Instance && AdsManager.Instance.market != Market.AppStore)
            {
                noAD.SetActive(true);
            }
            else
            {
                noAD.SetActive(false);
            }
            if (skines.Length > 0)
            {
                // The saved clothing index picks the skin material, so it must be less than
                // skines.Length.
                smr.sharedMaterial = skines[PlayerPrefs.GetInt("Cloth", 0)];
            }


            money.text = PlayerPrefs.GetInt("money", 0).ToString();

            // A saved FirstPlay of 0 means no game to continue: the main button reads New Game and
            // the separate new-game button is hidden.
            if (PlayerPrefs.GetInt("FirstPlay", 0) == 0)
            {
                buttonText.text = "New Game";
                newGame.SetActive(false);

            }
            else
            {
                buttonText.text = "Continue";
                newGame.SetActive(true);
            }
        }

        public void Click()
        {
            click.Play();
        }

        /// <summary>
        /// Overwrites the saved progress with starting values (100 health, no armor, full stamina,
        /// no money) and then opens scene 2 through the loading screen.
        /// </summary>
        public void NewGame()
        {
            PlayerPrefs.SetInt("FirstPlay", 0);


            //Player stats reset
            PlayerPrefs.SetInt("healthMax", 100);
            PlayerPrefs.SetInt("health", 100);
            PlayerPrefs.SetInt("armor", 0);
            PlayerPrefs.SetFloat("stamina", 1);
            PlayerPrefs.SetInt("money", 0);
            PlayerPrefs.SetInt("GodMod", 0);

            //Weapons reset
            for (int i = 0; i < rm.all_weapons.Length; i++)
            {
                // The weapon with id 0 is skipped, so its saved ownership and ammo are left as
                // they are.
                if (rm.all_weapons[i].id != 0)
                {
                    PlayerPrefs.SetInt("Weap" + rm.all_weapons[i].id, 0);
                    PlayerPrefs.SetInt("Ammo" + rm.all_weapons[i].id, 0);
                }
            }
            PlayerPrefs.SetInt("SaveID", -1);
            PlayerPrefs.SetInt("Cloth", 0);
            PlayerPrefs.SetInt("Cloth1", 0);
            PlayerPrefs.SetInt("Cloth2", 0);
            PlayerPrefs.SetInt("Cloth3", 0);
            //MissionCashes reset
            for (int i = 0; i < 3; i++)
            {
                PlayerPrefs.SetString("LastCash" + i, "0");
                PlayerPrefs.SetString("Destroy" + i, "0");
            }

            PlayerPrefs.SetInt("Day", 1);

            PlayerPrefs.SetString("LastGiftDate", string.Empty);

            LoadingManager.LoadScene(2);
        }


        public void Continue()
        {
            Click();
            LoadingManager.LoadScene(2);
        }

        public void CheckVideo()
        {
            if (!check)
            {
                StartCoroutine(CheckInternetConnection());
                check = true;
            }
        }

        /// <summary>
        /// A failed request to a fixed web address counts as offline. The panel opens either way,
        /// with the watch button only when online and AdsManager reports a ready video. The check
        /// flag is cleared at the end so the panel can be opened again.
        /// </summary>
        IEnumerator CheckInternetConnection()
        {
            WWW www = new WWW("http://google.com");
            yield return www;
            bool offline = www.error != null;
            www.Dispose();
            Click();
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
            check = false;
        }

        /// <summary>
        /// Raises the stop panel before asking AdsManager for a rewarded video; the reward
        /// callbacks hide it again.
        /// </summary>
        public void FreeMoneyButton()
        {
            Click();
            stopPanel.SetActive(true);
            AdsManager.Instance.ShowAdsReward();
        }
        /// <summary>
        /// Called by AdsManager.RewardUser. It adds 200 to saved money, for example 350 becomes
        /// 550, and copies the new total to the shop. A GunShopMenu must therefore be present in
        /// the scene.
        /// </summary>
        public void FreeMoney()
        {
            click.PlayOneShot(coins);
            int m = PlayerPrefs.GetInt("money", 0);
            m += 200;
            PlayerPrefs.SetInt("money", m);
            money.text = m.ToString();
            FindObjectOfType<GunShopMenu>().curMoney = m;
            FindObjectOfType<GunShopMenu>().uiMoney = m;
            FindObjectOfType<GunShopMenu>().money.text = m.ToString();
            panelADFree.SetActive(false);
        }

        /// <summary>
        /// Adds 100000 to the saved money and updates the label only; the shop totals are not
        /// touched.
        /// </summary>
        public void TakeMoney()
        {
            int m = PlayerPrefs.GetInt("money", 0);
            m += 100000;
            PlayerPrefs.SetInt("money", m);
            money.text = m.ToString();
        }

        /// <summary>
        /// Saves the purchase and hides the button without deactivating it. It also tells the
        /// AdsPeriodically component on this object to stop, so that component must exist.
        /// </summary>
        public void NoAD()
        {
            PlayerPrefs.SetInt("NOAD", 1);
            CanvasGroup cg = noAD.GetComponent<CanvasGroup>();
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;

            GetComponent<AdsPeriodically>().noad = true;
        }

        public void Exit()
        {
            Click();
            Application.Quit();
        }

        /// <summary>
        /// Moves the tips or items highlight onto tr. Zeroing both offsets makes it fill the
        /// parent's anchor area, and the scale is reset to one.
        /// </summary>
        public void CurrentIcon(bool tips, Transform tr)
        {
            if (tips)
            {
                tipsTarget.transform.parent = tr;
                tipsTarget.offsetMax = Vector2.zero;
                tipsTarget.offsetMin = Vector2.zero;
                tipsTarget.localScale = Vector3.one;
            }
            else
            {
                itemsTarget.transform.parent = tr;
                itemsTarget.offsetMax = Vector2.zero;
                itemsTarget.offsetMin = Vector2.zero;
                itemsTarget.localScale = Vector3.one;
            }
        }

        public void OpenAchiv()
        {
            Click();
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.ShowAchievements();
            }
        }
        public void OpenLeadBoard()
        {
            Click();
            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.ShowLeaderboards();
            }
        }

        /// <summary>
        /// Consent is saved only on Amazon; on other markets accepting just closes the panel.
        /// </summary>
        public void Accept()
        {
            if (AdsManager.Instance.market == Market.Amazon)
            {
                PlayerPrefs.SetInt("GDPR", 1);
            }
            privacyPanel.SetActive(false);
            Click();
        }
        public void Renouncement()
        {
            privacyPanel.SetActive(false);
            Click();
        }
    }
}
