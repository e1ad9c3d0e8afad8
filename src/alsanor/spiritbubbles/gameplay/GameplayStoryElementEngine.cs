/*
 * Creates, shows and hides story element objects. CreateStoryElement picks a prefab by the data's
 * element type, parents the copy under this engine, applies the configured transform, links the
 * copy to the data and leaves it inactive. Show and Hide look up the behaviour from the same data
 * and run its activate or deactivate routine as a coroutine on this engine. Data must therefore go
 * through CreateStoryElement before Show or Hide is called.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayStoryElementEngine : BaseEngine, IGameplayStoryElementEngine
    {
        public AimingArrowGameplayStoryElementBehaviour aimingArrowPrefab;
        public ExclamationMarksGameplayStoryElementBehaviour exclamationMarksPrefab;
        public ScrollBlockGameplayStoryElementBehaviour scrollBlockPrefab;

        public void CreateStoryElement(GameplayStoryElementData elementData, GameplayStoryElementConfig config)
        {
            var behaviour = InstantiateStoryElement(elementData.elementType);
            // Passing false keeps the prefab's local values, so the transform config below applies
            // relative to this engine.
            behaviour.transform.SetParent(transform, false);

            behaviour.ApplyTransformConfig(config.transform);

            AttachBehaviourToData(elementData, behaviour);
            // The element stays hidden until ShowStoryElement runs its activate routine, which
            // turns it on again.
            behaviour.gameObject.SetActive(false);
        }

        public void ShowStoryElement(GameplayStoryElementData elementData)
        {
            var behaviour = GetBehaviourFromData<GameplayStoryElementBehaviour>(elementData);
            var activateRoutine = behaviour.ActivateRoutine();
            StartCoroutine(activateRoutine);
        }

        public void HideStoryElement(GameplayStoryElementData elementData)
        {
            var behaviour = GetBehaviourFromData<GameplayStoryElementBehaviour>(elementData);
            var deactivateRoutine = behaviour.DeactivateRoutine();
            StartCoroutine(deactivateRoutine);
        }

        private GameplayStoryElementBehaviour InstantiateStoryElement(GameplayStoryElementType elementType)
        {
            // An element type without a case leaves null, and CreateStoryElement dereferences that
            // result straight away.
            GameplayStoryElementBehaviour obj = null;
            switch (elementType)
            {
                case GameplayStoryElementType.AimingArrow:
                    obj = Instantiate(aimingArrowPrefab);
                    break;
                case GameplayStoryElementType.ExclamationMarks:
                    obj = Instantiate(exclamationMarksPrefab);
                    break;
                case GameplayStoryElementType.ScrollBlock:
                    obj = Instantiate(scrollBlockPrefab);
                    break;
            }
            return obj;
        }
    }
}
