/*
 * Manages Android local notifications through EtceteraAndroid: launch cancels any pending ones,
 * and quitting reschedules them. On quit, roadblock and full-lives reminders are scheduled only
 * when user data is ready and their timers are still running, while a random come-back reminder is
 * always set three days out.
 */
using UnityEngine;
using I2.Loc;
using System;

public class NotificationManager : MonoBehaviour
{
    const string ScheduledNotificationsKey = "ScheduledNotifications";

    public static void AppLaunched()
    {
        ClearNotifications();
    }

    public static void AppWillQuit()
    {
        ClearNotifications();

        UserData ud = UserData.current;
        if (ud.IsReady())
        {
            long secondsTillRoadblockPass = ud.SecondsTillRoadBlockPass();
            if (secondsTillRoadblockPass > 0)
            {
                AddLocalNotification(RoadblockUnlockedText(), "Road block pass", DateTime.Now.AddSeconds(secondsTillRoadblockPass), 4301);
            }

            long secondsTillLifeRegen = UserData.current.TimeLeftForFullLifeRefill();
            if (secondsTillLifeRegen > 0)
            {
                AddLocalNotification(EnergyFullText(), "Lives full", DateTime.Now.AddSeconds(secondsTillLifeRegen), 4302);
            }
        }

        // The int overload of Random.Range excludes its upper bound, so rand is 0, 1 or 2.
        int rand = UnityEngine.Random.Range(0, 3);
        AddLocalNotification(RandomNotificationText(rand + 1), "Snack Truck Fever", DateTime.Now.AddDays(3), 4303);
    }

    /// <summary>
    /// The fixed ids match the ones AppWillQuit schedules under.
    /// </summary>
    static void ClearNotifications()
    {
        // Remove all notifications
        EtceteraAndroid.cancelAllNotifications();
        EtceteraAndroid.cancelNotification(4301);
        EtceteraAndroid.cancelNotification(4302);
        EtceteraAndroid.cancelNotification(4303);
    }

    /// <summary>
    /// Converts the absolute fire date into a delay in seconds from now; the cast drops the
    /// fraction, so a delay of 90.7 seconds schedules at 90.
    /// </summary>
    static void AddLocalNotification(string alertBody, string tickerText, DateTime fireDate, int notificationId)
    {
        DateTime now = DateTime.Now;
        TimeSpan diff = fireDate.Subtract(now);
        EtceteraAndroid.scheduleNotification((Int64)diff.TotalSeconds,
                                "Snack Truck Fever",
                                alertBody,
                                tickerText,
                                "No data",
                                "notification_icon",
                                null, notificationId);
    }

    private static string EnergyFullText()
    {
        return LocalizationManager.GetTermTranslation("PUSH/ENERGY_FULL");
    }

    private static string RoadblockUnlockedText()
    {
        return LocalizationManager.GetTermTranslation("PUSH/ROADBLOACK_UNLOCKED");
    }

    private static string RandomNotificationText(int index)
    {
        string[] allTerms = new string[]
        {
            "PUSH/COME_BACK_1",
            "PUSH/COME_BACK_2",
            "PUSH/COME_BACK_3",
            "PUSH/COME_BACK_4"
        };
        // The modulo keeps any non-negative index within the four terms, for example 5 maps to 1.
        index = index % allTerms.Length;

        return LocalizationManager.GetTermTranslation(allTerms[index]);
    }

}
