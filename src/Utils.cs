/*
 * Button handlers for loading scenes, rating, opening links, analytics events and quitting; a
 * scene load first requests a Loading ad.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using System.Collections;

public class Utils : MonoBehaviour
{
    public void LoadScene(string name)
    {
        if (AdsManager.Instance)
            AdsManager.Instance.ShowAds(Location.Loading);
        // The coroutine is started by name so the string can be passed to it. Its 5 s wait uses
        // scaled time, so it stalls while Time.timeScale is 0.
        StartCoroutine("LoadSceneWithDelay", name);
    }

    public void RateGame()
    {
        if (AdsManager.Instance && AdsManager.Instance.market == Market.GooglePlay)
        {
            // The Rate flag is set before the store page opens, and only on Google Play.
            PlayerPrefs.SetInt("Rate", 1);
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void OpenGameUrl()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void Analytics(string name)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(name);
    }

    public void Quit()
    {
        Application.Quit();
    }

    IEnumerator LoadSceneWithDelay(string name)
    {
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene(name);
    }
}
