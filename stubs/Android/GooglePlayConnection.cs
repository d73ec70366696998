// Stand-in for the Android native plugin (Play Games services): sign-in, which succeeds at once for a local player account.
using System;

public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTED
}

public enum GP_ConnectionResultCode
{
    SUCCESS
}

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;

    public GooglePlayConnectionResult(GP_ConnectionResultCode code)
    {
        this.code = code;
    }

    public bool IsSuccess
    {
        get { return code == GP_ConnectionResultCode.SUCCESS; }
    }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    static GPConnectionState s_state = GPConnectionState.STATE_DISCONNECTED;

    public static GPConnectionState State
    {
        get { return s_state; }
    }

    public static bool CheckState()
    {
        return s_state == GPConnectionState.STATE_CONNECTED;
    }

    // As in the plugin: the state changes, ActionPlayerConnected, then the connection result.
    public void Connect()
    {
        if (CheckState())
            return;
        s_state = GPConnectionState.STATE_CONNECTED;
        if (ActionPlayerConnected != null)
            ActionPlayerConnected();
        if (ActionConnectionResultReceived != null)
            ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
    }

    // The plugin object lives as long as the app; when it goes (a host reset), its connection state goes too.
    void OnDestroy()
    {
        s_state = GPConnectionState.STATE_DISCONNECTED;
    }
}
