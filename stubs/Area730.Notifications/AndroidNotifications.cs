// Stand-in for Area730's Android local notifications (Area730.Notifications): nothing is shown; each call is logged, and scheduled and cancelled notifications are kept in lists a test or the host can read.
using System;
using System.Collections.Generic;

namespace Area730.Notifications
{
    public class Notification
    {
        public int Id;
        public string Title, Body, Ticker, Sound;
        public TimeSpan Delay;
        public int Defaults;
        /// <summary>Not part of the library: when it was scheduled (UnityEngine.Time.realtimeSinceStartup); it fires at ScheduledAt + Delay.</summary>
        public float ScheduledAt;
    }

    public class NotificationBuilder
    {
        readonly Notification n;
        public NotificationBuilder(int id, string title, string body) { n = new Notification { Id = id, Title = title, Body = body }; }
        public NotificationBuilder setDelay(TimeSpan delay) { n.Delay = delay; return this; }
        public NotificationBuilder setTicker(string ticker) { n.Ticker = ticker; return this; }
        public NotificationBuilder setDefaults(int defaults) { n.Defaults = defaults; return this; }
        public NotificationBuilder setSound(string sound) { n.Sound = sound; return this; }
        public Notification build() => new Notification { Id = n.Id, Title = n.Title, Body = n.Body, Ticker = n.Ticker, Sound = n.Sound, Delay = n.Delay, Defaults = n.Defaults };
    }

    public static class AndroidNotifications
    {
        /// <summary>Notifications scheduled and not cancelled yet.</summary>
        public static readonly List<Notification> Scheduled = new List<Notification>();
        /// <summary>Every notification cancelled so far, in order.</summary>
        public static readonly List<Notification> Cancelled = new List<Notification>();
        public static int ClearCount { get; private set; }

        public static void scheduleNotification(Notification notification)
        {
            notification.ScheduledAt = UnityEngine.Time.realtimeSinceStartup;
            Scheduled.RemoveAll(s => s.Id == notification.Id);
            Scheduled.Add(notification);
            UnityEngine.Debug.Log($"AndroidNotifications.scheduleNotification id {notification.Id} \"{notification.Title}\" in {notification.Delay}");
        }

        public static void cancelAll() { Cancelled.AddRange(Scheduled); Scheduled.Clear(); UnityEngine.Debug.Log("AndroidNotifications.cancelAll"); }
        public static void clearAll() { ClearCount++; UnityEngine.Debug.Log("AndroidNotifications.clearAll"); }
    }
}
