/*
 * Error details a Tapsell ad request reports, with the zone involved.
 */
namespace TapsellSDK
{
    public class TapsellError
    {
        public string error;
        public string zoneId;
    }
}
