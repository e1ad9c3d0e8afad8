/*
 * Base contract for story elements: a transform setup applied once at creation, then coroutine
 * routines that show and hide the element.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public abstract class GameplayStoryElementBehaviour : DataBehaviour<GameplayStoryElementData>
    {
        public abstract void ApplyTransformConfig(config.TransformConfig transformConfig);
        public abstract IEnumerator ActivateRoutine();
        public abstract IEnumerator DeactivateRoutine();
    }
}
