/*
 * Runs the startup screen. On first launch it shows the privacy panel; otherwise it initialises
 * AdsManager with the stored consent. It then fades the image in, waits showLogoDelay seconds,
 * fades it out and loads scene 1. go holds the fade until consent is settled, and ShowLogo clears
 * up to switch from fading in to fading out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
    public float fadeSpeed = 1.5f;
    public float showLogoDelay = 5f;

    public string nextLevelName;

    public GameObject panelPrivacy;

    public AdsManager adsm;

    /// <summary>
    /// Both colors are white and differ only in alpha: transparent here, opaque in colorBlack.
    /// </summary>
    Color32 colorWhite = new Color32(255, 255, 255, 0);
    Color32 colorBlack = new Color32(255, 255, 255, 255);
    Image image;

    bool go = false;
    bool up = true;

    void Start()
    {
        image = GetComponent<Image>();
        image.color = colorWhite;
        if (PlayerPrefs.GetInt("PP", 0) == 0)
        {
            panelPrivacy.SetActive(true);
            go = false;
        }
        else
        {
            // Only Google Play and Amazon call Init on repeat launches; other markets skip it
            // here.
            if (adsm.market == Market.GooglePlay)
            {
                adsm.Init(true);
            }
            else if (adsm.market == Market.Amazon) {

                // On Amazon, consent comes from the GDPR flag, which only Accept sets.
                if (PlayerPrefs.GetInt("GDPR", 0) == 0)
                {
                    adsm.Init(false);
                    
                }
                else
                {
                    adsm.Init(true);
                }

            }

            go = true;
            Invoke("ShowLogo", showLogoDelay);
            panelPrivacy.SetActive(false);

        }
    }

    public void Accept()
    {
        PlayerPrefs.SetInt("PP", 1);
        if (adsm.market == Market.Amazon)
        {
            PlayerPrefs.SetInt("GDPR", 1);
            
        }

        adsm.Init(true);

        go = true;
        Invoke("ShowLogo", showLogoDelay);
        panelPrivacy.SetActive(false);
    }

    public void Renouncement()
    {
        // Declining records that the panel was seen but leaves GDPR unset, so later Amazon
        // launches call Init(false).
        PlayerPrefs.SetInt("PP", 1);
        adsm.Init(false);
        go = true;
        Invoke("ShowLogo", showLogoDelay);
        panelPrivacy.SetActive(false);
    }

    void ShowLogo()
    {
        up = false;
    }

    void Update()
    {

        if (!go)
            return;

        if (up)
        {
            // Each frame closes fadeSpeed * deltaTime of the gap to the target: with fadeSpeed 1.5
            // at 50 frames a second, 3% a frame.
            image.color = Color32.Lerp(image.color, colorBlack, fadeSpeed * Time.deltaTime);
        }
        else
        {

            image.color = Color32.Lerp(image.color, colorWhite, fadeSpeed * Time.deltaTime);

            // An alpha of 0.01 matches a byte value of 2 or less; nextLevelName only gates
            // loading, and scene index 1 is always the one loaded.
            if (image.color.a <= 0.01f && nextLevelName != null && !nextLevelName.Equals(string.Empty))
            {

                LoadingManager.LoadScene(1);

            }
        }

    }
}
