using System;

namespace alsanor.spiritbubbles.application
{
  /// <summary>
  /// Configuration for local notifications.
  /// </summary>
  [Serializable]
  public class NotificationsConfig : IConfig
  {
    /// <summary>
    /// The minimum required delay (in seconds) between a notification request and its delivery. If a request is triggered with
    /// a smaller delay then the notification won't be delivered.
    /// </summary>
    public int minimumDelayInSeconds = 60;

    /// <summary>
    /// This value is added to the quiet-hours interval. It represents the length
    /// of the throttling after a notification has been triggered.
    /// </summary>
    public int defaultThrottlingInMinutes = 1440; // 1 day

    /// <summary>
    /// This value represents how many days a notification will be delivered as long
    /// as the player doesn't return into the app.
    /// </summary>
    public int retentionAfterDays = 3;
    
    /// <summary>
    /// This value represents how many days a notification will be delivered as long
    /// as the player doesn't return into the app if the daily challenge is available.
    /// </summary>
    public int retentionWithDailyChallengeAfterDays = 7;
    
    /// <summary>
    /// This value represents how many hours after daily challenge is initialized
    /// a notification will be sent.
    /// </summary>
    public int dailyChallengeActiveAfterHours = 48; // 2 days
    
    /// <summary>
    /// This value represents a number of items of the daily challenge required for
    /// a notification to be delivered.
    /// </summary>
    public int dailyChallengeMinItemsForNotification = 4;
    
    /// <summary>
    /// This describes at which hour the morning notification can be fired at the earliest.
    /// </summary>
    public int morningStartHour = 10;
    
    /// <summary>
    /// This describes at which hour the morning notification has to be fired at the latest.
    /// </summary>
    public int morningEndHour = 13;
    
    /// <summary>
    /// This describes at which hour the evening notification can be fired at the earliest.
    /// </summary>
    public int eveningStartHour = 18;
    
    /// <summary>
    /// This describes at which hour the evening notification has to be fired at the latest.
    /// </summary>
    public int eveningEndHour = 22;
    
    /// <summary>
    /// This describes after how many levels unlocked we want to perform
    /// the iOS permission request for local notifications.
    /// </summary>
    public int levelsBeatenForIOSPermissionsRequest = 5;
  }
}
