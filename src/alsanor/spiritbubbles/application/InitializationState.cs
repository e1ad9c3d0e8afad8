/*
 * Lists three initialization states in order, with NotInitialized as the default value.
 */
namespace alsanor.spiritbubbles.application
{
    public enum InitializationState
    {
        NotInitialized,
        Initializing,
        Initialized
    }
}
