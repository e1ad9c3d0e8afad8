/*
 * Shows and hides tap targets. A prefab copy is placed at the data's position, linked to the data
 * and animated in. Hiding waits for the end animation, unlinks the data and destroys the object.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class TapTargetOverlayEngine : BaseEngine, ITapTargetOverlayEngine
    {
        public TapTargetBehaviour tapTargetPrefab;

        public void ShowTapTarget(TapTargetData targetData)
        {
            var tapTargetInstance = Instantiate(tapTargetPrefab.gameObject).GetComponent<TapTargetBehaviour>();
            // The Vector2 converts with z set to zero.
            tapTargetInstance.transform.position = targetData.position;
            AttachBehaviourToData(targetData, tapTargetInstance);
            tapTargetInstance.StartAnimation();
        }

        public void HideTapTarget(TapTargetData targetData, bool isSelectedTarget)
        {
            // The routine is static, so this engine hosts it. The data stays linked until the end
            // animation completes.
            StartCoroutine(HideTapTargetRoutine(targetData, isSelectedTarget));
        }

        private static IEnumerator HideTapTargetRoutine(TapTargetData targetData, bool isSelectedTarget)
        {
            var target = GetBehaviourFromData<TapTargetBehaviour>(targetData);
            yield return target.EndAnimation(isSelectedTarget);
            DetachDataBehaviour<TapTargetData, TapTargetBehaviour>(targetData);

            Destroy(target.gameObject);
        }
    }
}
