/*
 * Groups the city scene's signals into three readonly channels: ToUI for instructions sent to the
 * interface, FromUI for button presses, and DailyChallengeSignals for the countdown.
 */
using Alsanor.Signals;
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city {
	public class CitySignals {
			
		public readonly ToUI toUI = new ToUI();
		public readonly FromUI fromUI = new FromUI();
		public readonly DailyChallengeSignals dailyChallengeSignals = new DailyChallengeSignals();

		public class ToUI {
			public Signal<bool> setWorldHubButtonEnabledSignal = new Signal<bool>();
		}

		public class FromUI {
			public ButtonSignal settingsButtonPressedSignal = new ButtonSignal();
			public ButtonSignal worldButtonPressedSignal = new ButtonSignal();
			public ButtonSignal debugButtonPressedSignal = new ButtonSignal();
			public ButtonSignal shopButtonPressedSignal = new ButtonSignal();
		}

		public class DailyChallengeSignals {
			/// <summary>
			/// tickDailyChallenge carries the time left until refresh; timeUpDailyChallenge carries
			/// the uuid of the challenge that just expired.
			/// </summary>
			public Signal<TimeSpan> tickDailyChallenge = new Signal<TimeSpan>();
			public Signal<string> timeUpDailyChallenge = new Signal<string>();
		}
	}
}
