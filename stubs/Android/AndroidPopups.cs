// Stand-in for the Android native plugin (native popups): they are written to the log; a dialog waits for a user and never answers by itself.
using System;
using UnityEngine;

public enum AndroidDialogResult
{
    YES,
    RATED = 2,
    REMIND,
    DECLINED
}

public class AndroidDialog
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Create(string title, string message)
    {
        Debug.Log("dialog: " + title + " - " + message);
        return new AndroidDialog();
    }
}

public class AndroidRateUsPopUp
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        Debug.Log("dialog: " + title + " - " + message);
        return new AndroidRateUsPopUp();
    }
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message)
    {
        Debug.Log("popup: " + title + " - " + message);
    }
}
