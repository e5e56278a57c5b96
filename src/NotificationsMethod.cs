/*
 * Schedules three local notifications, one, two and three days ahead. Each one is pushed past the
 * night window: the hour offset comes from GetSecondNextNotification, using IsDarkTime, and is
 * added to the whole days. CancelNotifications clears all scheduled notifications.
 */
using System;
using UnityEngine;
public static class NotificationsMethod
{
    public static void SendNotificationManikinReady()
    {
        long sec = 0;
        for (int i = 1; i <= 3; i++)
        {
            var nowTimeSpan = new TimeSpan(i * 24, 0, 0);
            var sumTime = DateTime.Now.Add(nowTimeSpan);
            // The delay is the whole days plus the hours to the first daytime hour after that
            // moment, so it always exceeds i days by at least one hour.
            sec = (long)nowTimeSpan.TotalSeconds + GetSecondNextNotification(sumTime);
            LocalNotification.SendNotification(i, sec, string.Empty, Translator.Translate("dummiesReady"), new Color32(255, 68, 68, 255), true, true, true, LocalNotification.NotificationExecuteMode.Inexact);
        }
    }
    public static bool IsDarkTime(DateTime current, TimeSpan time)
    {
        var hour = (current + time).Hour;

        // Dark means 21:00 through 8:59, wrapping past midnight.
        return hour >= 21 || hour < 9;
    }

    public static long GetSecondNextNotification(DateTime current)
    {
        // Example: at 10:30, one hour later gives 11:30, which is daytime, so it returns 3600. At
        // 22:00, the offsets reach 9:00 at 11 hours, so it returns 39600.
        for (int i = 1; i <= 24; i++)
        {
            if (IsDarkTime(current, new TimeSpan(i, 0, 0)))
            {
                continue;
            }
            else
            {
                return i * 3600;
            }
        }
        return 0;
    }

    public static void CancelNotifications()
    {
        LocalNotification.CancelAllNotifications();
    }
}
