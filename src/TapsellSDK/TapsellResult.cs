/*
 * Result of a Tapsell ad request. adId is later passed to showAd.
 */
using System;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellResult
    {
        public string adId;
        public string zoneId;
    }
}
