namespace alsanor.spiritbubbles.foundation
{
    /// <summary>
    /// Lets callers poll for the end of an animation. DidAppear stays false before the animation
    /// starts and while it is still running.
    /// </summary>
    public interface IAnimationStatusReporter
    {
        /// <summary>
        /// True if the animation has already been played and finished
		/// </summary>
        bool DidAppear { get; }
    }
}
