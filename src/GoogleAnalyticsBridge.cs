/*
 * On Awake, passes the bundle identifier and version to the assigned tracker, initializes it and
 * logs the "start" screen.
 */
using UnityEngine;
using Alsanor.DeviceInfo;

public class GoogleAnalyticsBridge : MonoBehaviour
{
    public GoogleAnalyticsV4 googleAnalytics;
    private void Awake() {
        googleAnalytics.bundleIdentifier = Bundle.identifier;
        googleAnalytics.bundleVersion = Bundle.version;
        googleAnalytics.InitializeTracker();
        googleAnalytics.LogScreen("start");
    }
}
