/*
 * Stand-in for the publisher's ad SDK, written from the scripts' calls; no ad service is reached.
 * ShowAd logs the request and answers at once whether the video was watched to its end, which is
 * videoWatched (a test sets it false to take the skipped-ad branch). SuperRelaxation (the More
 * games button) logs its number.
 */
using System;
using UnityEngine;

public enum ShowAdType { Reward }

public class SDKManager
{
    static SDKManager instance;
    public static SDKManager Instance { get { return instance ?? (instance = new SDKManager()); } }

    public bool videoWatched = true;

    public void ShowAd(ShowAdType type, int count, string reason, Action<bool> callback)
    {
        Debug.Log("SDK: " + type + " ad for " + reason + (videoWatched ? ", watched" : ", skipped"));
        callback(videoWatched);
    }

    public void SuperRelaxation(int number)
    {
        Debug.Log("SDK: SuperRelaxation " + number);
    }
}
