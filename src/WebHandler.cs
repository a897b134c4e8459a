/*
 * Publishes itself through a static instance field and restores a cached tweet string from
 * PlayerPrefs at Awake. It also sets a flag that is true only when that string is non-empty. At
 * Start, a carrier or local network connection marks the handler as connected. It then starts a
 * coroutine that downloads a remote page and logs whether it finished and any error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class WebHandler : MonoBehaviour
{
    public static WebHandler instance;

    private bool isConnected;

    private bool isDolmusTweetsAvailable;

    private string dolmusTweets;

    private string dolmusTweetsPP = "DolmusTweets";

    void Awake()
    {
        // Each Awake overwrites instance, so with several copies the last one to wake wins.
        instance = this;

        _Init();
    }

    void _Init()
    {
        // A missing key yields the empty default, which _SetDolmusTweetsAvailable treats as
        // unavailable.
        dolmusTweets = PlayerPrefs.GetString(dolmusTweetsPP, string.Empty);

        _SetDolmusTweetsAvailable();
    }

    void Start()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
            Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            isConnected = true;
            _GetTwitterString();
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isConnected = false;
        }

    }

    void _GetTwitterString()
    {
        StartCoroutine(_WaitForTwitterString());
    }

	IEnumerator _WaitForTwitterString () 
	{
        string url = "http://www.syritia.example/dolmustweets/index.php";
        WWW www = new WWW(url);

        // Wait for download to complete
        yield return www;

        UnityEngine.Debug.Log("Connection result is: " + www.isDone + " Connection Error String: " + www.error);
	}

    void _SetDolmusTweetsAvailable()
    {
        if (dolmusTweets != string.Empty)
        {
            isDolmusTweetsAvailable = true;
        }
        else
        {
            isDolmusTweetsAvailable = false;
        }
    }
}
