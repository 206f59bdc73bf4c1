// Stand-ins for the game's ad wrappers (the banner manager, the interstitial scene object and the
// AppLovin holder of the player): they show no ads and print what they are asked to do. Each makes
// itself `instance` in Awake.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    void Awake()
    {
        instance = this;
    }

    public void RequestBanner() => Debug.Log("AdsManager: banner requested");
    public void ShowBanner2() => Debug.Log("AdsManager: banner 2 shown");
    public void destroy_banner() => Debug.Log("AdsManager: banner removed");
    public void destroy_banner2() => Debug.Log("AdsManager: banner 2 removed");
}

public class InterstitialAdScene : MonoBehaviour
{
    public static InterstitialAdScene instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowInterstitial() => Debug.Log("InterstitialAdScene: interstitial shown");
}

public class AplovinAd : MonoBehaviour
{
    public static AplovinAd instance;
    public GameObject fpsMainPlayer;

    void Awake()
    {
        instance = this;
    }
}
