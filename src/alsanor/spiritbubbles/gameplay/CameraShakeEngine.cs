/*
 * Shakes the camera when three or more grid nodes explode, with more strength for bigger clusters
 * up to ten nodes. The pigeon house case reuses the strongest setting.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using DG.Tweening;

namespace alsanor.spiritbubbles.gameplay {
    public class CameraShakeEngine : BaseEngine, ICameraShakeEngine {

        public Transform cameraTransform;

        private Tween _cameraTween;

        public void ShakeWithGridNodesExploded(int gridNodesCount) {
            if (gridNodesCount >= 3) {
                int x = Mathf.Min(gridNodesCount, 10);
                // Counts are capped at 10. A count of 3 gives k = 0, power 0.08 and strength 0.16.
                // A count of 10 gives k = 1, power 1.2 and strength 1.28.
                float k = (x - 3) / 7.0f;
                float shakePower = 0.08f + k * 1.12f;
                float shakeDuration = 0.08f + shakePower;
                if (_cameraTween != null) {
                    // Completing the old tween first stops shakes from piling up on each other.
                    _cameraTween.Kill(true);
                }
                // The value named shakeDuration goes into DOTween's strength argument, while the
                // duration is fixed at 0.15 seconds. SetUpdate(true) lets the shake run whatever
                // the time scale.
                _cameraTween = cameraTransform.DOShakePosition(0.15f, shakeDuration, 40, 90f, false).SetUpdate(true);
            }

        }

        public void ShakeForPigeonHouse() {
            ShakeWithGridNodesExploded(10);
        }

    }
}
