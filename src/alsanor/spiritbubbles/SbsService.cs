/*
 * Static helpers around the SBS backend: InitSBS sets it up for the current environment and
 * version, and AuthenticateSBS, which ApplicationLauncher calls in Start after InitSBS in Awake,
 * signs in once and shares the resulting ids.
 */
using System;
using Promises;
using Alsanor.Foundation.Json;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using static Alsanor.Services.SBS.game_settings.v0;
using UnityEngine;
using Alsanor.FBAnalytics;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Tracking;

namespace alsanor.spiritbubbles {
    public static class SbsService {

	    public static bool IsAuthenticated() {
		    return Alsanor.Services.SBS.Authentication.GetUserContext().user_id != null;
	    }

        public static void InitSBS() {
            // Appends ".0" to the major.minor string, so the patch part is always 0.
            string applicationVersion = Versioning.Version.Load().ToMajorMinorString() + ".0";
		    Alsanor.Services.SBS.Init(SbsEnvironment.CurrentId, true, applicationVersion);
        }
        
		public static void AuthenticateSBS() {
			if (IsAuthenticated()) return;

			Promise<bool> authenticatePromise = Alsanor.Services.SBS.Authentication.AuthenticateAsync(22);
			authenticatePromise.OnFulfilled += result => {
				var sbsUserContext = Alsanor.Services.SBS.Authentication.GetUserContext();
				ErrorAnalytics.UpdateSbsInfo(sbsUserContext.device_id, sbsUserContext.user_id);
				Tracking.sbsUserId = sbsUserContext.user_id;
			};
			// Failures are ignored without logging.
			authenticatePromise.OnFailed += error => { };
		}
    }
}
