/*
 * Holds the equipped skin name in PlayerPrefs and plays one-shot shop sounds from its AudioSource,
 * keeping a single instance alive across scenes. It registers in Awake, so it is reachable before
 * Start runs on objects loaded with it, such as Player.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour {
    public const string CURRENT_SKIN = "CURRENT_SKIN";

    public static SkinManager Instance;

    public AudioSource audio;

    void Awake()
    {
        MakeSingleInstance();
        audio = GetComponent<AudioSource>();
    }

    void MakeSingleInstance()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void setCurrentSkin(string SkinTextureName)
    {
        PlayerPrefs.SetString(CURRENT_SKIN, SkinTextureName);
    }

    public string getCurrentSkin()
    {
        return PlayerPrefs.GetString(CURRENT_SKIN);
    }

    public void PlayCash(AudioClip cash)
    {
        audio.PlayOneShot(cash);
    }
}
