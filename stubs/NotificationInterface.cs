// Stands in for the device's local notifications: one pending reminder, repeated daily.
using System;
using UnityEngine;

public class NotificationInterface
{
    private static readonly NotificationInterface _inst = new NotificationInterface();
    public static NotificationInterface GetInstence()
    {
        return _inst;
    }

    // When the pending reminder fires next (null while none is pending).
    public DateTime? reminder;

    public void EnterGameNotify()
    {
        reminder = DateTime.Now.AddDays(1);
        Debug.Log("Notification: daily reminder set, next at " + reminder.Value.ToString("yyyy-MM-dd HH:mm"));
    }
}
