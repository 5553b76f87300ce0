/*
 * Decides when to offer a rate-the-game panel. Awake turns it off when the ad market is not NONE,
 * when the Rate preference is 1, or when the stored day of year matches today; otherwise an
 * unscaled countdown sets rateTime. The next StartRatePanel call opens the panel only if a web
 * request succeeds, and it then stores today's day of year.
 */
using System;
using UnityEngine;

public class RateGameTimer : MonoBehaviour {
    public static RateGameTimer inst;
    public bool rateTime;
    public float timer;
    public GameObject ratePause;
    bool already;

    void Awake() {
        inst = this;
        if (AdsManager.Instance && AdsManager.Instance.market != Market.NONE || PlayerPrefs.GetInt("Rate", 0) == 1 || PlayerPrefs.GetString("DateRate", string.Empty) == DateTime.Now.DayOfYear.ToString()) {
            already = true;
        }
    }

    void Update() {
        if (already) { return; }
        // Unscaled time keeps the countdown running while menus set timeScale to 0.
        timer -= Time.unscaledDeltaTime;
        if (timer < 0) {
            already = true;
            rateTime = true;
        }
    }

    /// <summary>
    /// Holds the running check, so a repeat call restarts it instead of running two at once.
    /// </summary>
    System.Collections.IEnumerator rate;

    public void StartRatePanel() {
        if (rateTime) {
            if (rate != null) {
                StopCoroutine(rate);
            }
            rate = RatePanel();
            StartCoroutine(rate);
        }
    }

    System.Collections.IEnumerator RatePanel()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            yield break;
        }
        // Cleared only on success, so after a failed request the next menu close tries again.
        rateTime = false;
        PlayerPrefs.SetString("DateRate", DateTime.Now.DayOfYear.ToString());
        ratePause.SetActive(true);
    }
}
