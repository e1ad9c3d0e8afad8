/*
 * Clears the device's Android notifications shortly after the app starts or returns to the
 * foreground, and asks listeners to schedule fresh ones when it is paused again. Start and an
 * unpause both launch ResumeRoutine, which waits five real-time seconds, cancels and clears every
 * notification and sets _didCancelNotifications. A pause stops that routine and, only if the
 * clearing already ran, resets the flag and dispatches OnShouldScheduleLocalNotifications.
 * ScheduleNotification hands one notification to the Android plugin under the next id.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Area730.Notifications;
using UnityEngine;
using Alsanor.Signals;
using Debug = UnityEngine.Debug;

namespace alsanor.spiritbubbles.application
{
    public class LocalNotificationServiceEngine : MonoBehaviour, ILocalNotificationServiceEngine
    {
        /// <summary>
        /// Id for the next ScheduleNotification call; starts at 1 and grows by one for each
        /// notification scheduled during this component's lifetime.
        /// </summary>
        private int _notificationId = 1;

        private Coroutine _resumeRoutine;

        /// <summary>
        /// Set only once the resume routine has cleared notifications; a pause under five seconds
        /// after resuming finds it false, so nothing is cleared or rescheduled.
        /// </summary>
        private bool _didCancelNotifications;

        private Signal _onShouldScheduleLocalNotifications = new Signal();

        public Signal OnShouldScheduleLocalNotifications => _onShouldScheduleLocalNotifications;

        private void Start()
        {
            StartResumeRoutine();
        }

        private void OnApplicationPause(bool isPaused)
        {
            if (!isPaused)
            {
                StartResumeRoutine();
            }
            else
            {
                StopResumeRoutine();

                if (_didCancelNotifications)
                {
                    _didCancelNotifications = false;
                    SBDebug.AddBreadcrumb("Should schedule local notifications");
                    _onShouldScheduleLocalNotifications.Dispatch();
                }
            }
        }

        private void StartResumeRoutine()
        {
            // Stopping first keeps at most one pending routine, so a quick pause and unpause
            // restarts the five-second wait rather than running two.
            StopResumeRoutine();
            _resumeRoutine = StartCoroutine(ResumeRoutine());
        }

        private void StopResumeRoutine()
        {
            if (_resumeRoutine != null)
            {
                StopCoroutine(_resumeRoutine);
                _resumeRoutine = null;
            }
        }

        private IEnumerator ResumeRoutine()
        {
            yield return new WaitForSecondsRealtime(5);
            ClearAllNotifications();
            _didCancelNotifications = true;
        }

        private void ClearAllNotifications()
        {
            AndroidNotifications.cancelAll();
            AndroidNotifications.clearAll();
        }

        public void ScheduleNotification(string message, string body, TimeSpan delay)
        {
            // A negative delay is dropped without scheduling anything or using up an id.
            if (delay.TotalSeconds < 0)
            {
                return;
            }
            
            var id = _notificationId;
            _notificationId++;
            var builder = new NotificationBuilder(id, message, body);
            builder.setDelay(delay);
            builder.setTicker(message);
            builder.setDefaults(-1);
            builder.setSound("notification_sound");

            AndroidNotifications.scheduleNotification(builder.build());
        }

        public void RequestPermissions()
        {
            
        }
    }
}
