/*
 * Keeps one music-playing object alive across scene loads; any later copy that starts while
 * Instance is already set destroys itself.
 */
using UnityEngine;

public class BGMusicManager : MonoBehaviour
{
    public static BGMusicManager Instance;
    public AudioSource audio;

    void Start()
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
}
