// Stand-in for the ad, in-app billing and Facebook sharing service: nothing is shown, sold or shared; a rewarded video counts as watched.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public enum PageType { Menu, LvlSelection, Upgrade, InGame, LC, LF }
    public enum RewardType { Coins, DoubleCoins }

    // Lives across scenes; the host builds it once.
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>The page shown (where the real service would place an ad).</summary>
    public void RunActions(PageType page, int a, int b = 0)
    {
        Debug.Log("---- AdManager RunActions " + page + " " + a + " " + b);
    }

    /// <summary>In-app purchase: nothing is paid, so nothing is bought and the callback gets false.</summary>
    public void BuyItem(int id, bool flag, Action<bool> callback)
    {
        Debug.Log("---- AdManager BuyItem " + id + " not bought (no billing)");
        if (callback != null)
            callback(false);
    }

    /// <summary>A rewarded video, counted as watched: Coins adds the amount, DoubleCoins pays the level reward again.</summary>
    public void ShowRewardVideo(int amount, RewardType type)
    {
        Debug.Log("---- AdManager Reward Video watched " + type + " " + amount);
        if (type == RewardType.Coins)
            StaticVariables.mi_TotalCoins += amount;
        else if (type == RewardType.DoubleCoins && InGameUIHandler._instance)
            InGameUIHandler._instance.Call_DbleRewardSuccess(amount);
    }

    public void ShowRewardVideoWithCallback(Action<bool> callback)
    {
        Debug.Log("---- AdManager Reward Video watched");
        if (callback != null)
            callback(true);
    }

    public void ShowToast(string message)
    {
        Debug.Log("---- AdManager Toast " + message);
    }

    public void FacebookShare(int id)
    {
        Debug.Log("---- AdManager FacebookShare " + id + " not shared (no sign-in)");
    }
}
