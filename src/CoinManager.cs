/*
 * Stores the player's coin total in PlayerPrefs under one key and keeps a single instance alive
 * across scenes; getCOIN reads 0 until a value has been saved.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour {
    const string COIN = "COIN1";
    public static CoinManager instance;

	// Use this for initialization
	void Start () {
        MakeASingleInstance();
    }

    void MakeASingleInstance()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void setCOIN(int coin)
    {
        PlayerPrefs.SetInt(COIN, coin);
    }

    public int getCOIN()
    {
        return PlayerPrefs.GetInt(COIN);
    }
}
