/*
 * Social login contract: exposes the login state, signals the end of conflict resolution, and logs
 * in or out.
 */
using Alsanor.Signals;

namespace alsanor.spiritbubbles {
	public interface ISocialIdentityService {
		LoginState LoginState { get; }
		Signal ConflictResolutionComplete { get; }
		bool ShouldTrySyncUserData { get; set; }

		void Initialize();
		void TryFirstLoginOrSilentResignIn();
		void Login();
		void Logout();
	}
}
