// Stand-in for the GoogleAnalyticsV4 plug-in, an analytics server's client: nothing is sent; each
// call prints one line.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StartSession() { Console.WriteLine("analytics: session started"); }
    public void LogScreen(string title) { Console.WriteLine("analytics: screen " + title); }
}
