/*
 * Scene root that only exposes a serialized TutorialSceneAnimator reference.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayTutorialPopupAnimationSceneRoot : SceneRoot
    {
        public TutorialSceneAnimator sceneAnimator;
    }
}
