// Stand-in for the Chartboost ad service: ShowAd logs that an ad would show; no ad network is reached.
using UnityEngine;

public class ChartboostAdManager : MonoBehaviour
{
    public void ShowAd()
    {
        Debug.Log("Ad: an interstitial would show now");
    }
}
