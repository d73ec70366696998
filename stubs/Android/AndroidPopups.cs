// Stand-in for the Android native plugin (native popups): they are written to the log; a dialog waits for a user and never answers by itself; only a test's own call answers it.
using System;
using UnityEngine;

public enum AndroidDialogResult
{
    YES,
    RATED = 2,
    REMIND,
    DECLINED
}

// A native dialog on screen: only a test's own Answer call answers it.
public abstract class AndroidNativeDialog
{
    static AndroidNativeDialog s_shown;

    public event Action<AndroidDialogResult> ActionComplete;

    protected static T Show<T>(T dialog) where T : AndroidNativeDialog
    {
        s_shown = dialog;
        return dialog;
    }

    // Tests only (never called by the game or the example): the user answers the dialog that is shown, and it closes.
    public static void Answer(AndroidDialogResult result)
    {
        AndroidNativeDialog shown = s_shown;
        s_shown = null;
        if (shown != null && shown.ActionComplete != null)
            shown.ActionComplete(result);
    }
}

public class AndroidDialog : AndroidNativeDialog
{
    public static AndroidDialog Create(string title, string message)
    {
        Debug.Log("dialog: " + title + " - " + message);
        return Show(new AndroidDialog());
    }
}

public class AndroidRateUsPopUp : AndroidNativeDialog
{
    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        Debug.Log("dialog: " + title + " - " + message);
        return Show(new AndroidRateUsPopUp());
    }
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message)
    {
        Debug.Log("popup: " + title + " - " + message);
    }
}
