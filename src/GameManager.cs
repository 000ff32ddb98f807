/*
 * Sets up each GamePlay round and runs its menus. On wake it picks one of two colour themes and
 * which side the ball and first pile start on. On death it records score, best and coins, then
 * slides in the result panel and buttons. Ball and Player read randomColorPile and randomPile,
 * which are set here in Awake, ahead of any Start or input handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    public Text scoreTxt;
    public Text BestScoreTxt;

    public GameObject SettingCanvas;

    public ScoreManager scoreManager;
    public FadeScence fadeScence;

    public GameObject ball;
    public GameObject LeftPile;
    public GameObject RightPile;
    public Sprite greenPile;
    public Sprite yellowPile;

    public Sprite BlueSky;
    public Sprite RedSky;

    public Sprite greenGround;
    public Sprite yellowGround;

    public GameObject AllButtons;

    public GameObject ScorePanel;
    public GameObject CurrScore;
    public GameObject PongHeroTitle;
    public GameObject TapImage;

    public GameObject newBanner;

    public GameObject BackGround;
    public GameObject Ground;


    /// <summary>
    /// Whole number in 0..10 set by randomPos; values above 5 put the ball on the left.
    /// </summary>
    public int randomPile;
    /// <summary>
    /// 0 selects the blue-sky and green theme, 1 the red-sky and yellow theme; Random.Range with
    /// int bounds never returns 2.
    /// </summary>
    public int randomColorPile;

   

    void Awake()
    {
        randomColorPile = Random.Range(0, 2);//0 is green color, 1 is yellow color

        if (randomColorPile == 0)
        {
            BackGround.GetComponent<SpriteRenderer>().sprite = BlueSky;
            Ground.GetComponent<SpriteRenderer>().sprite = greenGround;
        }
        else if (randomColorPile == 1)
        {
            BackGround.GetComponent<SpriteRenderer>().sprite = RedSky;
            Ground.GetComponent<SpriteRenderer>().sprite = yellowGround;
        }

        randomPos();
    }

    void Start()
    {
        GoogleAnalyticsV4.instance.StartSession();
        GoogleAnalyticsV4.instance.LogScreen("Game play");
    }

    void randomPos()
    {
        // Example: a roll of 7 spawns the ball at x = -0.5 with a left pile at x = -2, and
        // Player.randomBallDir later sends it left. A roll of 5 or lower mirrors this on the
        // right, so the right side has 6 of 11 outcomes.
        randomPile = Random.Range(0, 11);//<= 5 right, > 5 left
        if(randomPile > 5) {//random left or right
            ball.transform.position = new Vector3(-0.5f, -0.18f, 0f);//ball spawn left

            // The prefab's sprite is changed before Instantiate, so the clone gets the theme
            // colour.
            if (randomColorPile == 0)
            {
                LeftPile.GetComponent<SpriteRenderer>().sprite = greenPile;
            }
            else if (randomColorPile == 1)
            {
                LeftPile.GetComponent<SpriteRenderer>().sprite = yellowPile;
            }

            Instantiate(LeftPile, new Vector3(-2f, -0.17f, 0), Quaternion.identity);//left pile
        }
        else {
            ball.transform.position = new Vector3(0.5f, -0.18f, 0f);//ball spawn right

            if (randomColorPile == 0)
            {
                RightPile.GetComponent<SpriteRenderer>().sprite = greenPile;
            }
            else if (randomColorPile == 1)
            {
                RightPile.GetComponent<SpriteRenderer>().sprite = yellowPile;
            }

            Instantiate(RightPile, new Vector3(2f, -0.17f, 0), Quaternion.identity);//right pile
        }
    }

    public void Restart()
    {
        // Shows the interstitial loaded in AdManager.Awake and removes the banner requested at
        // death, then fades out and reloads GamePlay.
        AdManager.Instance.showfullAd();
        AdManager.Instance.destroyBanner();
        // The fade object deactivates itself after fading in, so it is re-enabled before its
        // coroutine is started.
        fadeScence.gameObject.SetActive(true);
        fadeScence.FadeOutAndLoadGamePlay();
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.RendaTra.PongHero");
    }

    public void Shop()
    {
        AdManager.Instance.destroyBanner();
        fadeScence.gameObject.SetActive(true);
        SceneManager.LoadScene("Shop");
    }

    public void Setting()
    {
        SettingCanvas.SetActive(true);
    }

    public void Back()
    {
        SettingCanvas.SetActive(false);
    }

    public void showLeaderBoard()
    {
        GPGManager.instance.ShowLeaderboards();
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void dieShowPanel(int score,int coin)
    {
        AdManager.Instance.RequestBanner();
        scoreTxt.text = "" + score;
        // Only a strictly higher score replaces the best and reveals the new-best banner; a tie
        // leaves both unchanged.
        if(score > scoreManager.getBestScore())
        {
            scoreManager.setBestScore(score);
            newBanner.SetActive(true);
        }

        BestScoreTxt.text = "" + scoreManager.getBestScore();
        GPGManager.instance.ReportScore(scoreManager.getBestScore());

        // Adds the coins picked up this run to the saved total.
        CoinManager.instance.setCOIN(coin + CoinManager.instance.getCOIN());//update coin

        // The score panel slides in after 1 s and the buttons after 2 s, each with a whoosh sound.
        StartCoroutine("DelayShowScorePanel");
        StartCoroutine("DelayShowAllBtn");
    }

    public void startUI()
    {
        // Called on the first jump: slides the tap hint down to y = -3 and the title up to y = 3,
        // then shows the live score.
        iTween.MoveTo(TapImage, iTween.Hash("position", new Vector3(AllButtons.transform.position.x, -3f, 0), "time", 0.5f, "easeType", iTween.EaseType.easeInBack));
        iTween.MoveTo(PongHeroTitle, iTween.Hash("position", new Vector3(AllButtons.transform.position.x, 3f, 0), "time", 0.5f, "easeType", iTween.EaseType.easeInBack));

        CurrScore.SetActive(true);
    }

    IEnumerator DelayShowAllBtn()
    {
        yield return new WaitForSeconds(2.0f);
        SoundManager.Instance.PlayWhoosh();
        iTween.MoveTo(AllButtons, iTween.Hash("position", new Vector3(AllButtons.transform.position.x, -1.1f, 0), "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
    }

    IEnumerator DelayShowScorePanel()
    {
        yield return new WaitForSeconds(1.0f);
        CurrScore.SetActive(false);
        SoundManager.Instance.PlayWhoosh();
        iTween.MoveTo(ScorePanel, iTween.Hash("position", new Vector3(ScorePanel.transform.position.x, 0.2f, 0), "time", 0.8f, "easeType", iTween.EaseType.easeOutBack));
    }

    public void PlayRewardAds()
    {
        AdManager.Instance.showRewardAds();
    }
}
