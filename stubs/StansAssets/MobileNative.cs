// Stand-in for Stan's Assets Mobile Native Pop Ups (MN*): the rate-us popup is printed and answered with its cancel button (DECLINED).
using System;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs
{
    readonly string title, message;
    string appleId, androidAppUrl;

    public event Action<MNDialogResult> OnComplete;

    public MobileNativeRateUs(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void SetAppleId(string id)
    {
        appleId = id;
    }

    public void SetAndroidAppUrl(string url)
    {
        androidAppUrl = url;
    }

    public void Start()
    {
        Debug.Log("[rate-us popup " + appleId + " " + androidAppUrl + "] " + title + ": " + message + " -> " + MNDialogResult.DECLINED);
        if (OnComplete != null) OnComplete(MNDialogResult.DECLINED);
    }
}
