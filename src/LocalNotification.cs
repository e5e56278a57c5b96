/*
 * Schedules and cancels Android local notifications by calling static methods on a Java
 * notification class through AndroidJavaClass. The TimeSpan overload forwards to the full overload
 * with a white background, sound, vibration and lights on, and inexact timing.
 */
using UnityEngine;
using System;

class LocalNotification
{

    public enum NotificationExecuteMode {
        Inexact = 0,
        Exact= 1,
        ExactAndAllowWhileIdle = 2
    }

    private static string fullClassName = "com.vit.android.notifications.UnityNotificationManager";
   
    private static string mainActivityClassName = "org.dordevel.dordevelsdkunity.DordevelUnitySDKActivity";   

    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        // The cast truncates fractional seconds, so 90.7 s becomes 90 and is later sent as 90000
        // ms.
        SendNotification(id, (long)delay.TotalSeconds, title, message, Color.white);
    }   

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, NotificationExecuteMode executeMode=NotificationExecuteMode.Inexact)
    {
        AndroidJavaClass notificationManager = new AndroidJavaClass(fullClassName);
        // Colour is packed as r*65536 + g*256 + b, so white (255,255,255) gives 16777215; booleans
        // are sent as 1 or 0.
        notificationManager.CallStatic("SetNotification", id, delay*1000L, title, message, message, (sound) ? 1 : 0, (vibrate) ? 1 : 0, (lights) ? 1 : 0, bgColor.r * 256 * 256 + bgColor.g * 256+ bgColor.b, (int)executeMode, mainActivityClassName);
    }

    public static void CancelAllNotifications()
    {
        AndroidJavaClass notificationManager = new AndroidJavaClass(fullClassName);
        if (notificationManager != null)
            notificationManager.CallStatic("CancelAll");
    }
    
}
