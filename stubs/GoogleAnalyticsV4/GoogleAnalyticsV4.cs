// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4): nothing is sent; screens logged are recorded in Screens.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string bundleIdentifier, bundleVersion;
    public bool IsInitialized { get; private set; }
    public readonly List<string> Screens = new List<string>();

    public void InitializeTracker() { IsInitialized = true; }
    public void LogScreen(string title) { Screens.Add(title); }
}
