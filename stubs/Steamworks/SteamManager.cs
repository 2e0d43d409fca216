// Stand-in for SteamManager (the Steamworks.NET sample script that starts the Steam client): Initialized is true
// while the local stand-in client runs.
public static class SteamManager
{
    public static bool Initialized => Steamworks.SteamClient.Running;
}
