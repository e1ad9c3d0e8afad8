/*
 * Plain container for the resource bar and flying-icon overlay engine references.
 */
namespace alsanor.spiritbubbles.application
{
    public class AuxEnginesHolder
    {
        public IResourceBarEngine resourceBarEngine;
        public IFlyingIconOverlayEngine flyingIconOverlayEngine;
    }
}
