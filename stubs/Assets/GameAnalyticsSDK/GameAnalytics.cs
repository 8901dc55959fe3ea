// Stand-in of the GameAnalytics SDK. Nothing is sent anywhere: starting it logs that analytics started.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics initialized");
        }
    }
}
