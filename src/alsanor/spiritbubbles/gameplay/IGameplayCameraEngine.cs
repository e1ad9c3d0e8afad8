/*
 * Adds one member to IBaseEngine: a getter for the gameplay Camera.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    public interface IGameplayCameraEngine : IBaseEngine
    {
        Camera GetCamera();
    }
}
