/*
 * Notifies error analytics of a start each time the application resumes from pause.
 */
using UnityEngine;
using Alsanor.Services.ErrorAnalytics;

namespace alsanor.spiritbubbles.applicationlauncher
{
	public class ErrorAnalyticsNotifyStart : MonoBehaviour
	{

		void OnApplicationPause(bool paused)
		{
			if (!paused)
			{
				ErrorAnalytics.NotifyStart();
			}
		}
	}
}
