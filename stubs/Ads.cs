// Stand-in for the ad services, which are not rebuilt: each call logs one line and shows nothing.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager mInstance;

    void Awake()
    {
        mInstance = this;
    }

    public void ShowIntertitial()
    {
        Debug.Log("ad: interstitial (AdManager)");
    }
}

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager mInstance;

    void Awake()
    {
        mInstance = this;
    }

    public void ShowInterstitial()
    {
        Debug.Log("ad: interstitial (AdmobManager)");
    }
}
