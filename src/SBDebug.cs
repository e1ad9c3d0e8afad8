/*
 * Sends the game's logs to Unity's console; warnings and errors append non-empty details after " -
 * ", so ("Unknown debug option", "x") logs "Unknown debug option - x".
 */
using System;
using UnityEngine;

public static class SBDebug
{
    public static void AddBreadcrumb(string message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(string message, string details = null)
    {
        Debug.LogWarning(Compose(message, details));
    }

    public static void LogError(string message, string details = null)
    {
        Debug.LogError(Compose(message, details));
    }

    public static void LogError(Exception exception)
    {
        Debug.LogException(exception);
    }

    private static string Compose(string message, string details)
    {
        return string.IsNullOrEmpty(details) ? message : message + " - " + details;
    }
}
