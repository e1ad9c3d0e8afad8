/*
 * Sets up a companion from a SpineCharacterWrapper, hides it, plays its animations and gives a 3D
 * launch position for power-ups.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    public enum CompanionCharacterAnimation
    {
        Idle,
        Cheer,
        Winning,
        Losing,
        /// <summary>
        /// Spawn is the one member with no counterpart in CannonCharacterAnimation.
        /// </summary>
        Spawn,
    }

    public interface ICompanionEngine : IBaseEngine
    {
        void SetupWithSpineCharacter(SpineCharacterWrapper character);

        void HideCompanion();

        void PlayCharacterAnimation(CompanionCharacterAnimation animation);
        Vector3 GetPowerUpLaunchPosition();
    }
}
