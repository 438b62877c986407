/*
 * Plain stand-in for the Tapsell rewarded-video ad network, which can't be had here. Each request
 * hands out a new ad id through onAdAvailable. showAd of an id it handed out and has not shown yet
 * reports a completed, rewarded view to the reward listener; any other id reports completed = false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapsellSDK
{
    public static class Tapsell
    {
        static readonly HashSet<string> unshownAds = new HashSet<string>();
        static Action<TapsellAdFinishedResult> rewardListener;
        static int lastAd;

        public static void requestAd(string zoneId, bool cached, Action<TapsellResult> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellResult> onExpiring)
        {
            string adId = "ad-" + (++lastAd);
            unshownAds.Add(adId);
            onAdAvailable(new TapsellResult { adId = adId, zoneId = zoneId });
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener) { rewardListener = listener; }

        public static void showAd(string adId, TapsellShowOptions showOptions)
        {
            bool completed = adId != null && unshownAds.Remove(adId);
            Debug.Log("Tapsell: ad " + adId + (completed ? " watched to the end" : " can't be shown"));
            if (rewardListener != null)
                rewardListener(new TapsellAdFinishedResult { adId = adId, completed = completed, rewarded = completed });
        }
    }
}
