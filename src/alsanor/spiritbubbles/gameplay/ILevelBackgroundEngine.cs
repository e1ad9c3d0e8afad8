/*
 * Binds the background to a scene Camera with a parallax coefficient.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    public interface ILevelBackgroundEngine : IBaseEngine
    {
        void BindCamera(Camera sceneCamera, float parallaxCoefficient);
    }
}
