using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GPGManager : MonoBehaviour {
    public static GPGManager instance;

    // Use this for initialization
    void Start () {
        MakeASingleInstance();
    }

    void MakeASingleInstance()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Activates Play Games and opens the leaderboard: at once when already signed in, else once
    /// sign-in succeeds; a failed sign-in shows nothing.
    /// </summary>
    public void ShowLeaderboards()
    {
        // Activate the Play Games platform. This will make it the default
        // implementation of Social.Active
        PlayGamesPlatform.Activate();

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                if(success)
                {
                    Social.ShowLeaderboardUI();
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void ReportScore(int score)
    {
        // Scores are sent only while signed in; otherwise the call does nothing and the score is
        // not kept for later.
        if(Social.localUser.authenticated)
        {
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => {
            });
        }
    }

}
