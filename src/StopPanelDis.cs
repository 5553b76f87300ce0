/*
 * Hides this panel and sets Time.timeScale back to 1 after six unscaled seconds, or on the next
 * frame if a web request reports an error.
 */
using System.Collections;
using UnityEngine;

public class StopPanelDis : MonoBehaviour
{
    float timer;


    IEnumerator ie;

    float time = 6.0f;
    void OnEnable()
    {
        timer = 0;
        time = 6.0f;
        ie = CheckInternetConnection();
        StartCoroutine(ie);
    }

    void Update()
    {
        if (timer >= time)
        {
            Debug.Log("StopPanel");
            Time.timeScale = 1;
            gameObject.SetActive(false);
        }
        else
        {
            // Unscaled time keeps the timer running even while Time.timeScale is 0.
            timer += Time.unscaledDeltaTime;
        }
    }

    IEnumerator CheckInternetConnection()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            time = 0;
        }
        else
        {
            time = 6.0f;
        }
        www.Dispose();
    }
}
