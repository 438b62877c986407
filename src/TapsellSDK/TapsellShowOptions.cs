/*
 * Display settings for Tapsell.showAd. The static constants are the values rotationMode takes, and
 * rotationMode starts unlocked.
 */
namespace TapsellSDK
{
    public class TapsellShowOptions
    {
        public static int ROTATION_LOCKED_PORTRAIT = 1;
        public static int ROTATION_LOCKED_LANDSCAPE = 2;
        public static int ROTATION_UNLOCKED = 3;
        public static int ROTATION_LOCKED_REVERSED_PORTRAIT = 4;
        public static int ROTATION_LOCKED_REVERSED_LANDSCAPE = 5;

        /// <summary>
        /// UIGeneralScript sets all four fields before showing an ad.
        /// </summary>
        public bool backDisabled;  // Default is False.

        public bool immersiveMode; // Default is False.

        public int rotationMode = ROTATION_UNLOCKED;

        public bool showDialog; // Default is False.
    }
}
