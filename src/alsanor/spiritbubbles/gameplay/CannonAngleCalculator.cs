/*
 * Converts a screen-space input position into a cannon rotation angle in degrees. The point is
 * mapped into the cannon's local space and each axis goes through its own HighCutFilter. The angle
 * is then measured from the local up axis and clamped to ±75. Because the filters carry state
 * between calls, ResetInputFilters should be called when a new aiming gesture starts.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonAngleCalculator
    {
        private const int INPUT_FILTER_DELAY = 6;
        private const float CANNON_MAX_ANGLE = 75f;

        public CannonAngleCalculator(Transform cannonTransform, Camera gameCamera)
        {
            _cannonTransform = cannonTransform;
            _gameCamera = gameCamera;

            _xFilter = new HighCutFilter(INPUT_FILTER_DELAY);
            _yFilter = new HighCutFilter(INPUT_FILTER_DELAY);
        }

        /// <summary>
        /// The result is 0 for straight up, negative toward local +x and positive toward local -x.
        /// For example, a local point at (1, 1) gives atan2 = 45°, so the angle is -45. clamped
        /// reports whether the raw angle fell outside the ±75 range.
        /// </summary>
        public float Angle(Vector2 inputPosition, bool inverted, out bool clamped)
        {
            float angle = 0f;
            var worldPoint = _gameCamera.ScreenToWorldPoint(inputPosition);
            var anchorPoint = _cannonTransform.InverseTransformPoint(worldPoint);
            // Inverting mirrors the point through the cannon origin before filtering, so the
            // cannon aims away from the touch.
            if (inverted)
                anchorPoint *= -1f;
            anchorPoint.x = _xFilter.Filter(anchorPoint.x);
            anchorPoint.y = _yFilter.Filter(anchorPoint.y);
            // atan2 returns values in (-180, 180], so after the -90 shift the angle lies in (-270,
            // 90].
            angle = -90f + Mathf.Rad2Deg * Mathf.Atan2(anchorPoint.y, anchorPoint.x);
            
            clamped = false;
            
            // Below -180 the point is below and to the left of the cannon, for example atan2 =
            // -135° gives -225. That side wraps to the left limit of +75 rather than the right
            // limit.
            if (angle < -180f)
            {   
                angle = CANNON_MAX_ANGLE;
                clamped = true;
            }
            else if (angle > CANNON_MAX_ANGLE)
            {
                angle = CANNON_MAX_ANGLE;
                clamped = true;
            }
            else if (angle < -75f)
            {
                angle = -75f;
                clamped = true;
            }
            
            return angle;
        }

        /// <summary>
        /// Clears the history of both axis filters, so the next Angle call does not blend in points
        /// from an earlier gesture.
        /// </summary>
        public void ResetInputFilters()
        {
            _xFilter.Reset();
            _yFilter.Reset();
        }

        private Transform _cannonTransform;
        private Camera _gameCamera;

        HighCutFilter _xFilter;
        HighCutFilter _yFilter;
    }
}
