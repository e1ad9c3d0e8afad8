/*
 * Scene-side facade over the companion figure and its power-up launch point, both wired through
 * public fields set in the scene. Setup hands a loaded Spine character to the figure and starts
 * its idle loop. Callers choose animations through an enum, hide the figure, or read the world
 * position where power-ups start.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class CompanionEngine : BaseEngine, ICompanionEngine
    {
        public CompanionCharacter companionCharacter; // initialized in scene
        public Transform powerUpLaunchLocation; // initialized in scene

        public void SetupWithSpineCharacter(SpineCharacterWrapper character)
        {
            companionCharacter.SetupWithSpineCharacter(character);
            // Switches to the idle set at once, alongside the idle routine that
            // SetupWithSpineCharacter starts.
            companionCharacter.PlayIdleAnimation();
        }

        public void HideCompanion()
        {
            // Deactivates the whole figure object, which also stops its running coroutines.
            companionCharacter.gameObject.SetActive(false);
        }

        public void PlayCharacterAnimation(CompanionCharacterAnimation animation)
        {
            // Enum values without a case fall through and play nothing.
            switch (animation)
            {
                case CompanionCharacterAnimation.Idle:
                    companionCharacter.PlayIdleAnimation();
                    break;

                case CompanionCharacterAnimation.Cheer:
                    companionCharacter.PlayCheerAnimation();
                    break;

                case CompanionCharacterAnimation.Winning:
                    companionCharacter.PlayWinAnimation();
                    break;

                case CompanionCharacterAnimation.Losing:
                    companionCharacter.PlayLoseAnimation();
                    break;

                case CompanionCharacterAnimation.Spawn:
                    companionCharacter.PlaySpawnAnimation();
                    break;

            }
        }

        public Vector3 GetPowerUpLaunchPosition()
        {
            return powerUpLaunchLocation.transform.position;
        }
    }
}
