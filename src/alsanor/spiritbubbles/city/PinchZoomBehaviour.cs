using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace alsanor.spiritbubbles.city
{
    /// <summary>
    /// Moves <see cref="targetCamera"/> over the city map: dragged by the finger while enabled,
    /// or sent to a position by the engine. The camera is kept inside the map plane given to <see cref="Setup"/>.
    /// </summary>
    public class PinchZoomBehaviour : MonoBehaviour
    {
        public Camera targetCamera;

        private Vector2 _planeSize;
        private Vector3 _lastPointerWorldPosition;

        /// <summary>
        /// planeSize is the full width and height of the map, centered on this object's position.
        /// The camera is clamped into it at once.
        /// </summary>
        public void Setup(Vector2 planeSize)
        {
            _planeSize = planeSize;
            targetCamera.transform.position = ClampToPlane(targetCamera.transform.position);
        }

        /// <summary>
        /// Moves the camera so it centers on <paramref name="position"/>, at once when <paramref name="duration"/> is 0.
        /// </summary>
        public Coroutine FocusOnPosition(Vector3 position, float duration)
        {
            return StartCoroutine(MoveCameraRoutine(new List<Vector3> { position }, duration, true));
        }

        /// <summary>
        /// Moves the camera through each of <paramref name="positions"/> in turn, <paramref name="timePer"/> seconds each.
        /// </summary>
        public Coroutine MoveCameraAlongPath(List<Vector3> positions, float timePer, bool clampToPlane)
        {
            return StartCoroutine(MoveCameraRoutine(positions, timePer, clampToPlane));
        }

        private IEnumerator MoveCameraRoutine(List<Vector3> positions, float timePer, bool clampToPlane)
        {
            foreach (Vector3 position in positions)
            {
                // The camera keeps its own z. Only x and y follow the target.
                Vector3 target = new Vector3(position.x, position.y, targetCamera.transform.position.z);
                if (clampToPlane)
                {
                    target = ClampToPlane(target);
                }

                // Any running tween is killed so a new move never competes with an old one.
                targetCamera.transform.DOKill();
                // A timePer of 0 or less jumps to each position in the same frame.
                if (timePer <= 0f)
                {
                    targetCamera.transform.position = target;
                    continue;
                }

                yield return targetCamera.transform.DOMove(target, timePer).SetEase(Ease.InOutQuad).WaitForCompletion();
            }
        }

        private void Update()
        {
            Vector3 pointerWorldPosition = targetCamera.ScreenToWorldPoint(Input.mousePosition);
            // The press frame is skipped so a drag measures from a pointer position taken while
            // already held, not one from before the press.
            if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
            {
                targetCamera.transform.DOKill();
                // The camera moves opposite to the pointer's world motion, which keeps the touched
                // map point under the finger.
                Vector3 delta = _lastPointerWorldPosition - pointerWorldPosition;
                delta.z = 0f;
                targetCamera.transform.position = ClampToPlane(targetCamera.transform.position + delta);
                // This is re-read after the move because the world point under the pointer shifted
                // with the camera. Without it, the next frame would count this move again.
                pointerWorldPosition = targetCamera.ScreenToWorldPoint(Input.mousePosition);
            }
            _lastPointerWorldPosition = pointerWorldPosition;
        }

        private Vector3 ClampToPlane(Vector3 position)
        {
            // A zero size, as before Setup, means no clamping.
            if (_planeSize == Vector2.zero)
            {
                return position;
            }

            Vector3 center = transform.position;
            float halfHeight = targetCamera.orthographicSize;
            float halfWidth = halfHeight * targetCamera.aspect;
            // The camera center may stray half the plane minus half the view each way. For a plane
            // 20 wide, orthographic size 5 and aspect 1.6, halfWidth is 8 and maxX is 2, so x
            // stays within center ±2. A view wider than the plane gives 0 and pins the camera to
            // the center.
            float maxX = Mathf.Max(0f, _planeSize.x / 2f - halfWidth);
            float maxY = Mathf.Max(0f, _planeSize.y / 2f - halfHeight);
            position.x = Mathf.Clamp(position.x, center.x - maxX, center.x + maxX);
            position.y = Mathf.Clamp(position.y, center.y - maxY, center.y + maxY);
            return position;
        }
    }
}
