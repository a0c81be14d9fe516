/*
 * Stateless helper that turns a count of seconds into an HH:MM:SS clock string.
 */
using UnityEngine;

public class EinsteinUtil
{
    public EinsteinUtil()
    {

    }

    /// <summary>
    /// Splits the total into whole hours, minutes within the hour and leftover seconds, then pads
    /// each part by prepending "00" and keeping the last two characters, so 3725 gives 01:02:05.
    /// </summary>
    public static string FormatMinutesSecondsString(int timeSeconds)
    {
        int totalHours = timeSeconds / 3600;
        int totalMinutes = timeSeconds / 60 % 60;
        int totalSeconds = timeSeconds % 60;

        string totalHoursStr = "00" + totalHours;
        totalHoursStr = totalHoursStr.Substring(totalHoursStr.Length - 2, 2);
        string totalMinutesStr = "00" + totalMinutes;
        totalMinutesStr = totalMinutesStr.Substring(totalMinutesStr.Length - 2, 2);
        string totalSecondsStr = "00" + totalSeconds;
        totalSecondsStr = totalSecondsStr.Substring(totalSecondsStr.Length - 2, 2);

        return totalHoursStr + ":" + totalMinutesStr + ":" + totalSecondsStr;
    }
}
