/*
 * Declares scheduling a notification with a title, a body and a TimeSpan delay. It also declares
 * requesting permissions and a signal telling when to schedule.
 */
using System;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public interface ILocalNotificationServiceEngine : IBaseEngine
    {
        Signal OnShouldScheduleLocalNotifications { get; }

        void ScheduleNotification(string message, string body, TimeSpan delay);
        void RequestPermissions();
    }
}
