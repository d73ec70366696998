// Stand-in for the Android native plugin (Play Games real-time multiplayer): its data event, which never fires here.
using System;

public class GP_RTM_Network_Package
{
}

public class GooglePlayRTM : SA_Singleton<GooglePlayRTM>
{
    public static event Action<GP_RTM_Network_Package> ActionDataRecieved;
}
