// Stand-ins for the GameAnalytics and Umeng analytics SDKs, which can't be had here: each logs that
// it was called, and nothing more.
public class GameAnalytics
{
    public static void Init() => UnityEngine.Debug.Log("GameAnalytics.Init");
}

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) =>
            UnityEngine.Debug.Log("Umeng.Analytics.Start " + channelId);
    }
}
