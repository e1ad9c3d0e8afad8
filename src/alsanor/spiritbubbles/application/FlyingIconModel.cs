/*
 * Plain holder for a reference to the flying-icon overlay root, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Events;

namespace alsanor.spiritbubbles.application
{
    public class FlyingIconModel
    {
        public FlyingIconOverlayRoot flyingIconOverlayRoot;
	}
}
