/*
 * Plain stand-in for the Adad banner-ad plug-in, which can't be had here: it prints that a banner
 * is shown.
 */
using UnityEngine;

public class AdadPlugin : MonoBehaviour
{
    public void EnableBannerAds()
    {
        Debug.Log("Adad: banner ad shown");
    }
}
