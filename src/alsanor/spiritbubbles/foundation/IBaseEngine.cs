namespace alsanor.spiritbubbles.foundation {
	/// <summary>
	/// Marker interface with no members.
	/// </summary>
	public interface IBaseEngine {
	}
}
