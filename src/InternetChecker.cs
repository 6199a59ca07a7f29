/*
 * Decides whether the device is online. When Unity reports a network, it confirms this by fetching
 * a web page in a coroutine, and it reports the outcome once through a bool callback.
 */
using UnityEngine;
using System.Collections;
using System.Net.NetworkInformation;
using System;

// Will ping the internet

public class InternetChecker : MonoBehaviour
{
    /// <summary>
    /// Calls back false if the request cannot be created or ends with an error, and true otherwise;
    /// it waits for the download by yielding the WWW object.
    /// </summary>
    public IEnumerator pingInternet(Action<bool> _callback)
    {
        WWW www = null;
        bool isWWWOk = false;
        try
        {
            www = new WWW("https://google.com");
            isWWWOk = true;
        }
        catch
        {
            isWWWOk = false;
            _callback(false);
        }

        if (isWWWOk)
        {
            yield return www;

            // if there is no Internet connection, www.error is set
            if (www.error != null)
            {
                _callback(false);
            }
            else//Internet connection is available
            {
                _callback(true);
            }
        }
    }

    /// <summary>
    /// Needs an active MonoBehaviour, because the network case starts a coroutine; with no
    /// reachability the callback fires at once.
    /// </summary>
    public void chekInternetStatus(Action<bool> _callback)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // No Internet.
            _callback(false);
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // Mobile data or local connections.
            StartCoroutine(pingInternet(_callback));
        }
        else
        {
            _callback(false);
        }
    }
}
