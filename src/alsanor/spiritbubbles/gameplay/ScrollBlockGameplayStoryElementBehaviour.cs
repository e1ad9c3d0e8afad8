/*
 * A story element with no animation. Its routines only switch the object on or off and finish
 * without yielding.
 */
using System.Collections;

namespace alsanor.spiritbubbles.gameplay
{
    public class ScrollBlockGameplayStoryElementBehaviour : GameplayStoryElementBehaviour
    {
        public override void ApplyTransformConfig(config.TransformConfig transformConfig)
        {
            // Only the transform config is applied, because there is no shadow to adjust.
            transformConfig.ApplyTo(transform);
        }

        public override IEnumerator ActivateRoutine()
        {
            gameObject.SetActive(true);
            yield break;
        }

        public override IEnumerator DeactivateRoutine()
        {
            gameObject.SetActive(false);
            yield break;
        }
    }
}
