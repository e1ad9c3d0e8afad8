/*
 * Scene component of a string bouncer pin, holding the sprite that the removal animation receives.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class StringBouncerBehaviour : DataBehaviour<StringBouncerData>
    {
        public SpriteRenderer spriteRenderer;
    }
}
