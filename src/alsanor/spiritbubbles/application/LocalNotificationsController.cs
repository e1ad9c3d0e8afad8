/*
 * Connects the notification engine's reschedule signal to ScheduleAllLocalNotificationsCommand: it
 * subscribes after construction, and on each dispatch it fetches the command from the command
 * factory and runs it.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class LocalNotificationsController : BaseCommandController
    {
        [Inject]
        public ILocalNotificationServiceEngine _localNotificationServiceEngine { private get; set; }

        protected override void OnPostConstruct()
        {
            _localNotificationServiceEngine.OnShouldScheduleLocalNotifications
                .AddListener(HandleShouldScheduleLocalNotifications);
        }

        /// <summary>
        /// Removing the same handler keeps a torn-down controller from reacting to later
        /// dispatches.
        /// </summary>
        protected override void OnDeconstruct()
        {
            _localNotificationServiceEngine.OnShouldScheduleLocalNotifications
                .RemoveListener(HandleShouldScheduleLocalNotifications);
        }

        private void HandleShouldScheduleLocalNotifications()
        {
            _commandFactory.Get<ScheduleAllLocalNotificationsCommand>()
                .Execute();
        }
    }
}
