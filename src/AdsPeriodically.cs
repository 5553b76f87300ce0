/*
 * Asks AdsManager to show an ad for location loc on a repeating timer, but only after a web
 * request succeeds. Nothing is shown if NOAD is set in PlayerPrefs or the limit has been reached.
 * When a RepeatMissionManager exists, the timer runs only while no mission is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using MyTPS;

public class AdsPeriodically : MonoBehaviour
{
    public bool showImmediate;
    public float timeToShowAds;
    public Location loc;

    [Header ("ADs limit")]
    [Space(5)]
    public bool limited;
    public int numberOfLimit;
    private int curNumber;

    private float initTimeToShowAds;

    [Space(5)]
    public bool noad;

    public float delayImmediate = 5f;

    void Start()
    {
        noad = PlayerPrefs.GetInt("NOAD", 0) == 0 ? false : true;
        initTimeToShowAds = timeToShowAds;

        // showImmediate shortens only the first wait: with timeToShowAds 60 and delayImmediate 5,
        // attempts come at 5 s and then every 60 s.
        if (showImmediate)
        {
            timeToShowAds = delayImmediate;
        }

    }

    void Update()
    {

        // curNumber goes up only in the mission-manager branch, and it counts each check as it
        // starts, whether or not an ad then shows.
        if (noad || (limited && curNumber == numberOfLimit))
            return;

        if (RepeatMissionManager.inst != null)
        {
            if (!RepeatMissionManager.inst.missionOn)
            {
                timeToShowAds -= Time.deltaTime;
                if (timeToShowAds < 0 && AdsManager.Instance)
                {
                    StartCoroutine(CheckInternetConnection());
                    timeToShowAds = initTimeToShowAds;
                    curNumber++;
                }
            }
        }
        else
        {
            timeToShowAds -= Time.deltaTime;
            if (timeToShowAds < 0 && AdsManager.Instance)
            {
                StartCoroutine(CheckInternetConnection());
                timeToShowAds = initTimeToShowAds;
            }
        }
    }

    /// <summary>
    /// The ad is shown only when the request finished without error; offline attempts are skipped
    /// until the next period.
    /// </summary>
    IEnumerator CheckInternetConnection()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error == null)
        {
            AdsManager.Instance.ShowAds(loc);
        }
    }
}
