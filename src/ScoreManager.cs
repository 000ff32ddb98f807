/*
 * Updates the on-screen score and coin texts and keeps the best score in PlayerPrefs, where it
 * reads as 0 until first set. Instance is set by the first one to start and is not replaced by
 * later ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
    const string BEST_SCORE = "BEST_SCORE";
    public static ScoreManager Instance;
    public Text scoreText;
    public Text coinText;
    // Use this for initialization
    void Start () {
        makeInstance();
        coinText.text = "" + CoinManager.instance.getCOIN();
    }

    void makeInstance()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    public void addScore(int score)
    {
        scoreText.text = "" + score;
    }

    public void addCoin(int coin)
    {
        coinText.text = "" + coin;
    }

    public void setBestScore(int score)
    {
        PlayerPrefs.SetInt(BEST_SCORE, score);
    }

    public int getBestScore()
    {
        return PlayerPrefs.GetInt(BEST_SCORE);
    }
}
