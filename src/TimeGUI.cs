/*
 * Formats float seconds or TimeSpans as clock strings and parses such strings back. The float
 * overloads first catch special values that TimeSpan.FromSeconds cannot represent, then hand off
 * to the TimeSpan overloads. The short form drops the hours field under one hour and wraps
 * negatives as "-(...)". Parse pads partial input with leading zero fields so TimeSpan.TryParse
 * reads it as minutes:seconds or plain seconds.
 */
using System;
using System.Linq;
using UnityEngine;

public static class TimeGUI {


    /// <summary>
    /// Infinity, NaN and the two float extremes are returned as labels because TimeSpan.FromSeconds
    /// cannot represent them.
    /// </summary>
    public static string FormatTime(float seconds) {

        if (float.IsInfinity(seconds)) {
            return "Infinity";

        } else if (float.IsNaN(seconds)) {
            return "NaN";

        } else if (seconds == float.MaxValue) {
            return "float.MAX";

        } else if (seconds == float.MinValue) {
            return "float.MIN";
        }

        return FormatTime(TimeSpan.FromSeconds(seconds));
    }


    public static string FormatTimeShort(float seconds) {

        if (float.IsInfinity(seconds)) {
            return "Infinity";

        } else if (float.IsNaN(seconds)) {
            return "NaN";

        } else if (seconds <= TimeSpan.MinValue.TotalSeconds) {
            return "TimeSpan.MIN";

        } else if (seconds >= TimeSpan.MaxValue.TotalSeconds) {
            return "TimeSpan.MAX";
        }

        // Negatives are formatted from their absolute value, so -75.5 becomes "-(01:15.500)".
        if (seconds >= 0) {
            return FormatTimeShort(TimeSpan.FromSeconds(seconds));
        } else {
            return string.Format("-({0})", FormatTimeShort(TimeSpan.FromSeconds(-seconds)));
        }

    }


    public static string FormatTimeShort(TimeSpan timeSpan) {

        // Hours appear only from one full hour up. TotalHours is used rather than Hours so spans
        // longer than a day show 25 rather than 1. Milliseconds appear only when non-zero.
        if ((int)timeSpan.TotalHours > 0) {

            if (timeSpan.Milliseconds != 0) {
                return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
            }

            return string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
        } else {

            if (timeSpan.Milliseconds != 0) {
                return string.Format("{0:00}:{1:00}.{2:000}", timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
            }

            return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        }

    }


    /// <summary>
    /// The hours field is always shown, so 90 seconds gives "00:01:30".
    /// </summary>
    public static string FormatTime(TimeSpan timeSpan) {

        if (timeSpan.Milliseconds != 0) {
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
        }

        return string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
    }


    /// <summary>
    /// One colon is read as minutes:seconds by prefixing "00:". A bare number gets "00:00:", so "5"
    /// means five seconds rather than TimeSpan's default of five days. Text that is not a number
    /// passes through unchanged. On failure, interval is the zero span.
    /// </summary>
    public static bool Parse(string value, out TimeSpan interval) {

        int count = value.Count((c) => c == ':');

        if (count == 1) {
            value = "00:" + value;
        } else if (count == 0) {
            float seconds;
            if (float.TryParse(value, out seconds)) {
                value = "00:00:" + value;
            }
        }

        TimeSpan timeSpan;
        if (TimeSpan.TryParse(value, out timeSpan)) {
            interval = timeSpan;
            return true;
        }

        interval = default(TimeSpan);
        return false;
    }

}
