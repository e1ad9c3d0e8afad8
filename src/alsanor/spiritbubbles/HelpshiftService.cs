/*
 * Wraps the Helpshift SDK. Init installs it and starts a coroutine that requests the unread
 * notification count every 31 real-time seconds, and resuming from pause requests the count again.
 * The count comes back through didReceiveNotificationCount and is stored for GetNotificationCount.
 * Before showing FAQs or a conversation, UpdateMetaData sends the user identifier, spend-based
 * tags and the spend amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Helpshift;

namespace alsanor.spiritbubbles
{
	public class HelpshiftService : MonoBehaviour, IHelpshiftService
	{
		const float UPDATE_INTERVAL = 31.0f;

		const string FEEDBACK_FILTER_TAG = "feedback_filter_berrybandits";

		[Inject] public application.ConfigService _configService {private get; set;}
		[Inject] public application.UserDataModel _userDataModel {private get; set;}
		
		private int _notificationCount = 0;
		
		public void ShowFAQ()
		{
			UpdateMetaData();
			HelpshiftSdk helpshift = HelpshiftSdk.getInstance ();
			helpshift.showFAQs ();
		}
			
		public void ShowRatingFeedback() {
			UpdateMetaData(true);
			HelpshiftSdk helpshift = HelpshiftSdk.getInstance ();
			helpshift.showConversation ();
		}
		
		public int GetNotificationCount() {
			return _notificationCount;
		}
		
		private void UpdateMetaData(bool isRatingFeedback = false) {
			HelpshiftSdk helpshift = HelpshiftSdk.getInstance ();

			// set personId for helpshift, custumers will be asigned in dashboard to helpshift_id
			helpshift.setUserIdentifier(Alsanor.Services.SBS.Authentication.GetUserContext().user_id);

			var metaData = new Dictionary<string, object>();
			var tags = new List<string>();

			if (isRatingFeedback)
			{
				// add feedback to be filterable on HS dashboard
				tags.Add(FEEDBACK_FILTER_TAG);
			}

			application.DeviceBasedFloat deviceBasedPlayerSpending = _userDataModel.progress.sharedInventory.deviceBasedPlayerSpending;
			var dollarsSpent = deviceBasedPlayerSpending.GetCrossDeviceValue();
			// Spend is the cross-device value. Any amount above zero tags the user "paid", and
			// reaching the configured dollarAmountForVip adds "vip". For example, 25 spent with a
			// threshold of 20 gives both tags.
			if (dollarsSpent > 0)
			{
				tags.Add("paid");

				float vipAmount = _configService.GetConfig<application.GeneralConfig>().dollarAmountForVip;
				if(dollarsSpent >= vipAmount){
					tags.Add("vip");
				}	
				metaData.Add("Spend", string.Format("{0} USD", dollarsSpent));
			}

			metaData.Add("hs-tags",tags.ToArray());
			helpshift.updateMetaData(metaData);
		}

		public void Init()
		{
			HelpshiftSdk helpshift = HelpshiftSdk.getInstance ();
            helpshift.install ();

			StartCoroutine(UpdateRoutine());
        }

		void OnApplicationPause( bool isPause)
		{
			if(isPause == false){
				HelpshiftSdk helpshift = HelpshiftSdk.getInstance ();
				helpshift.getNotificationCount (true);
			}
		}

		public void didReceiveNotificationCount(string count) {
			// int.Parse throws if the count string is not an integer.
			_notificationCount = int.Parse (count);
		}

		private IEnumerator UpdateRoutine()
		{
			while (true)
			{
				var helpShift = HelpshiftSdk.getInstance();
				helpShift.getNotificationCount(true);

				// WaitForSecondsRealtime ignores Time.timeScale, so polling continues while the
				// game is slowed or paused.
				yield return new WaitForSecondsRealtime(UPDATE_INTERVAL);
			}
		}
	}
}
