using UnityEngine;

/// <summary>
/// Offers the next locked gun for a rewarded video. Its buttons call
/// UpgradeManager.WatchVideoUnlockClick and WatchVideoCloseClick.
/// </summary>
public class WatchVideoPage : MonoBehaviour
{
    public static WatchVideoPage Instance;

    public void Open()
    {
        Debug.Log("---- Watch Video Page");
        gameObject.SetActive(true);
    }
}
