/*
 * Wraps UniLocalNotification to schedule, read back and cancel local notifications; Init and
 * DelayInit both call its Initialize, and CreateMessage schedules a message only after a
 * permission check.
 */
using UnityEngine;

namespace PririTo
{
    public class NotificationManager : INotificationManager
    {
        public void Init()
        {
            UniLocalNotification.Initialize();
        }

        public bool IsInited()
        {
            return true;
        }

        public bool CanSkip()
        {
            return true;
        }

        public void Dispose()
        {
        }

        public void DelayInit()
        {
            UniLocalNotification.Initialize();
        }

        /// <summary>
        /// The arguments reach Register in a different order (sec, msg, title, intent); when
        /// notifications are not permitted nothing is scheduled and only an error is logged.
        /// </summary>
        public void CreateMessage(string intent, string title, string msg, int sec)
        {
            if (UniLocalNotification.IsLocalNotificationPermitted())
            {
                UniLocalNotification.Register(sec, msg, title, intent);
            }
            else
            {
                Debug.LogError("Notification not permitted!");
            }
        }

        public string GetLastNotificationIntent()
        {
            return UniLocalNotification.GetLastNotificationIntent();
        }

        public void CleanMessage()
        {
            UniLocalNotification.CancelAll();
        }
    }
}
