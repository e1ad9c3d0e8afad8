/*
 * Provides a coroutine that yields once per frame until the given number of real seconds has
 * passed, so it is unaffected by Time.timeScale.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineUtils
{
    public static IEnumerator WaitForSecondsRealtime(float time)
    {
        var start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
