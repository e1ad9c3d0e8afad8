/*
 * Pool of FlyingIcon components; the overlay spawns its plain flying icons from it.
 */
using alsanor.spiritbubbles.foundation;

public class FlyingIconPool : BehaviourPool<FlyingIcon>
{
}
