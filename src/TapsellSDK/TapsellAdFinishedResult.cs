/*
 * Outcome of a shown ad. completed decides whether the continue is granted.
 */
using System;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellAdFinishedResult
    {
        public string adId;
        public string zoneId;
        public bool completed;
        public bool rewarded;
    }
}
