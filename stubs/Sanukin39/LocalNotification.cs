// Stand-in for the Sanukin39 UniLocalNotification plugin (ILocalNotification and AndroidLocalNotification, which calls a Java plugin on the device): no device here, so Register keeps the scheduled messages, CancelAll clears them, notifications count as permitted and no notification ever launched the app.
using System.Collections.Generic;

namespace Sanukin39
{
    public interface ILocalNotification
    {
        void Initialize();
        bool IsNotificationPermitted();
        void OpenAppSetting();
        void CancelAll();
        void Register(int delayTime, string message, string title, string intentData);
        string GetLastNotificationIntent();
    }

    public class AndroidLocalNotification : ILocalNotification
    {
        public class Scheduled
        {
            public int delayTime;
            public string message;
            public string title;
            public string intentData;
        }

        // static like the device's own schedule, which outlives the plugin object
        public static readonly List<Scheduled> scheduled = new List<Scheduled>();

        public void Initialize() { }

        public bool IsNotificationPermitted() => true;

        public void OpenAppSetting() { }

        public void CancelAll() => scheduled.Clear();

        public void Register(int delayTime, string message, string title, string intentData) =>
            scheduled.Add(new Scheduled { delayTime = delayTime, message = message, title = title, intentData = intentData });

        public string GetLastNotificationIntent() => "";
    }
}
