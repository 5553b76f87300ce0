/*
 * The one object that talks to the platform's sign-in service (Social): signs the player in, shows
 * the achievements and leaderboards, and reports scores and unlocked achievements. It lives on the
 * start-up scene's object and is reached through Instance.
 */
using UnityEngine;

public class SocialInstance : MonoBehaviour
{
    public static SocialInstance Instance { get; private set; }

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        Social.localUser.Authenticate(success => Debug.Log("Social: signed in " + success));
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Init();
        }
    }

    public void ShowLeaderboards()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Init();
        }
    }

    public void ReportScore(string id, long score)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, id, success => { });
        }
    }

    public void UnlockAchievement(string id)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(id, 100.0, success => { });
        }
    }
}
