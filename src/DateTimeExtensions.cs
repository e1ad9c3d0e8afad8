using System;
using UnityEngine;

/**
 * This class adds extension methods to the `DateTime` class.
 */
public static class DateTimeExtensions
{

    /**
     * This method compares two `DateTime` according a given error margin in milliseconds
     *
     * @param time1 First DateTime value in the comparison
     * @param time2 Second DateTime value in the comparison
     * @param millisecondMarginOfError Error margin in milliseconds
     */
    public static bool IsApproximatelyEqualTo(this DateTime time1, DateTime time2, float millisecondMarginOfError = 1)
    {
        var timeDifference = time1.Subtract(time2);
        // Taking the absolute value makes the result independent of argument order.
        var millisecondDifference = Mathf.Abs((float) timeDifference.TotalMilliseconds);
        // Strict comparison: with the default margin of 1, a 0.5 ms gap counts as equal but
        // exactly 1 ms does not. A margin of 0 never matches.
        return millisecondDifference < millisecondMarginOfError;
    }

}
