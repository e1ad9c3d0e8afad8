/*
 * Keeps a pool of dot objects and places them along a polyline at a fixed spacing. Update moves a
 * shared phase offset every frame, so each call to Show draws the dots a little further along and
 * the line seems to crawl toward its end. Awake builds the pool of 50 inactive dots. Show
 * activates a leading run of the pool and deactivates what was active after it. ShowAndHide shows
 * the line for 0.2 seconds through a coroutine and then hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace alsanor.spiritbubbles.gameplay {
    public class AimingLineBehaviour : MonoBehaviour {

        private const float DOTS_INTERVAL = 0.7f;
        /// <summary>
        /// Dots in the last half-interval of the final segment fade out as they get closer to the
        /// end point.
        /// </summary>
        private const float DOTS_FADEOUT_INTERVAL_LENGTH = DOTS_INTERVAL / 2f;
        private const float DOTS_SPEED = 1f;
        private const float QUICK_DISPLAY_DURATION = 0.2f;

        private const int DOTS_MAX_COUNT = 50;

        public GameObject dotPrefab;

        /// <summary>
        /// Distance from the trajectory origin to the first dot. Update advances it and Show reads
        /// it, and it stays within 0 to DOTS_INTERVAL.
        /// </summary>
        private float _dotsOffset;

        private List<AimingLineDotBehaviour> _dots = new List<AimingLineDotBehaviour>(DOTS_MAX_COUNT);

        /// <summary>
        /// dotPrefab must have an AimingLineDotBehaviour and must be assigned before Awake. Each
        /// dot is parented under this object and starts inactive.
        /// </summary>
        private void Awake() {
            for (int i = 0; i < DOTS_MAX_COUNT; i++) {
                AimingLineDotBehaviour dot = GameObject.Instantiate(dotPrefab).GetComponent<AimingLineDotBehaviour>();
                dot.gameObject.SetActive(false);
                dot.transform.parent = transform;
                _dots.Add(dot);
            }
        }

        public void Hide() {
            for (int i = 0; i < DOTS_MAX_COUNT; i++) {
                _dots[i].gameObject.SetActive(false);
            }
        }

        public void Show(List<Vector3> trajectory, Color color) {
            // With fewer than two points there is no segment to walk, so the line is hidden.
            if (trajectory.Count < 2) {
                Hide();
                return;
            }

            int currentDotIndex = 0;

            int pointCount = trajectory.Count - 1;
            float dotsOffset = _dotsOffset;

            for (int i = 0; i < pointCount; i++) {
                Vector3 start = trajectory[i];
                Vector3 diff = trajectory[i + 1] - trajectory[i];
                Vector3 dir = diff.normalized;
                float distance = diff.magnitude;

                // Dots go at offset, offset + 0.7 and so on until they pass the segment's end. The
                // overshoot carries into the next segment so the spacing stays even across
                // bounces. For example, a segment of length 1.0 with offset 0.2 gets dots at 0.2
                // and 0.9, and the next segment starts at 0.6.
                float offset = dotsOffset;
                while (distance - offset >= 0) {
                    AimingLineDotBehaviour dot = _dots[currentDotIndex++];
                    dot.gameObject.SetActive(true);

                    dot.transform.position = start + (dir * offset);

                    Color modifiedColor = color;
                    float distanceLeftAfterAdding = distance - offset;
                    // Alpha scales with the distance left to the end. With 0.175 left out of the
                    // 0.35 fade length, the dot gets half the alpha.
                    if (i == pointCount - 1 && distanceLeftAfterAdding < DOTS_FADEOUT_INTERVAL_LENGTH) {
                        modifiedColor.a = modifiedColor.a * (distanceLeftAfterAdding / DOTS_FADEOUT_INTERVAL_LENGTH);
                    }
                    dot.SetColor(modifiedColor);

                    offset += DOTS_INTERVAL;
                }
                dotsOffset = offset - distance;
            }

            // Active dots always form a prefix of the pool, because Show activates from index 0
            // upward and Hide clears all of them. So the first inactive dot marks the end of the
            // stale ones.
            for (int i = currentDotIndex; i < DOTS_MAX_COUNT; i++) {
                if (_dots[i].gameObject.activeSelf) {
                    _dots[i].gameObject.SetActive(false);
                } else {
                    break;
                }
            }
        }

        public void ShowAndHide(List<Vector3> trajectory, Color color) {
            // Stops the pending hide from an earlier call, so the new trajectory stays visible for
            // the full duration.
            StopAllCoroutines();
            StartCoroutine(ShowAndHideCoroutine(trajectory, color, QUICK_DISPLAY_DURATION));
        }

        IEnumerator ShowAndHideCoroutine(List<Vector3> trajectory, Color color, float visibilityDuration) {
            Show(trajectory, color);
            yield return new WaitForSeconds(visibilityDuration);
            Hide();
        }

        public void Update() {
            _dotsOffset += DOTS_SPEED * Time.deltaTime;
            // Wraps to 0 instead of subtracting the interval, so a long frame drops the overshoot.
            if (_dotsOffset > DOTS_INTERVAL) {
                _dotsOffset = 0;
            }
        }


    }
}
