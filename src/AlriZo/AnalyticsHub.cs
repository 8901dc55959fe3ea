/*
 * Initializes the GameAnalytics SDK one second after Start by calling StartAnalytics through a
 * delayed Invoke.
 */
using UnityEngine;
using CalreRexFramework;
using GameAnalyticsSDK;
namespace AlriZo
{
    public class AnalyticsHub : BaseHub
    {
        void Start()
        {
            Invoke("StartAnalytics", 1f);
        }

        void StartAnalytics()
        {
            GameAnalytics.Initialize();
        }
    }
}
