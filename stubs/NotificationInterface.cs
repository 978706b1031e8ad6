// Stands in for the device's local notifications: holds one pending reminder, a day from when it is set.
using System;
using UnityEngine;

public class NotificationInterface
{
    private static readonly NotificationInterface _inst = new NotificationInterface();
    public static NotificationInterface GetInstence()
    {
        return _inst;
    }

    // When the pending reminder fires (null while none is pending).
    public DateTime? reminder;

    public void EnterGameNotify()
    {
        reminder = DateTime.Now.AddDays(1);
        Debug.Log("Notification: daily reminder set, next at " + reminder.Value.ToString("yyyy-MM-dd HH:mm"));
    }
}
