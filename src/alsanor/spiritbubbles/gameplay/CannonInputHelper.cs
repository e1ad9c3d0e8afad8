/*
 * Turns screen touches into cannon commands. A tap or drag first checks whether it lands inside
 * either swap circle. Otherwise a CannonAngleCalculator turns the screen point into an aim angle
 * and reports whether it falls outside the allowed cone. Each tap or drag start decides once
 * whether input is inverted, by whether the touch lies below the input anchor, and that choice
 * holds for the rest of the gesture. HandleDrag records the last position, and Update replays it
 * as an in-progress drag each frame until a shot clears the dragging flag.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonInputHelper
    {
        private readonly Transform _inputCenterAnchor;
        private readonly BubblesSwapArea _swapArea;

        private readonly CannonAngleCalculator _cannonAngleCalculator;
        private readonly Camera _gameCamera;

        /// <summary>
        /// Set at the start of each tap or drag, true when the touch is below the anchor, and
        /// passed to every angle calculation of that gesture.
        /// </summary>
        private bool _invertedInput;

        /// <summary>
        /// Set on drag start and cleared only by HandleShoot; while it is true, Update keeps
        /// re-aiming at _latestDragPosition.
        /// </summary>
        private bool  _isDragging;
        private Vector2 _latestDragPosition;

        public CannonInputHelper(Transform inputCenterAnchor, Camera gameCamera, BubblesSwapArea bubblesSwapArea)
        {
            _inputCenterAnchor = inputCenterAnchor;
            _gameCamera = gameCamera;
            _swapArea = bubblesSwapArea;
            _cannonAngleCalculator = new CannonAngleCalculator(_inputCenterAnchor, _gameCamera);
        }

        /// <summary>
        /// Re-runs the in-progress drag path with the last known position, so the aim is recomputed
        /// every frame even without new drag events; the returned result is dropped here.
        /// </summary>
        public void Update(float dt)
        {
            if (_isDragging)
            {
                HandleDrag(_latestDragPosition, GameplayInputEngine.DragInputState.InProgress);
            }
        }

        /// <summary>
        /// A swap tap wins over aiming. A tap below the anchor, or one outside the cone, returns
        /// the unset result, so only an upper, in-cone tap aims and shoots at once.
        /// </summary>
        public CannonInputResult HandleTap(Vector2 position)
        {
            var result = new CannonInputResult();
            if (IsTouchInSwapArea(ScreenToWorld(position)))
            {
                result.type = CannonInputResultType.SwapBubbles;
                return result;
            }

            // Filters are cleared so this tap's angle does not blend with an earlier gesture.
            _cannonAngleCalculator.ResetInputFilters();

            _invertedInput = ScreenToWorld(position).y < _inputCenterAnchor.position.y;
            float angle = _cannonAngleCalculator.Angle(position, _invertedInput, out bool outOfCone);

            if (!_invertedInput && !outOfCone)
            {
                result.type = CannonInputResultType.AimAndShoot;
                result.angle = angle;
            }

            return result;
        }

        public CannonInputResult HandleDrag(Vector2 position, GameplayInputEngine.DragInputState state)
        {
            CannonInputResult result;

            switch (state)
            {
                case GameplayInputEngine.DragInputState.Started:
                {
                    result = HandleDragStarted(position);
                    break;
                }
                case GameplayInputEngine.DragInputState.InProgress:
                {
                    result = HandleDragInProgress(position);
                    break;
                }
                case GameplayInputEngine.DragInputState.Ended:
                {
                    result = HandleDragEnded(position);
                    break;
                }
                default:
                {
                    result = new CannonInputResult(CannonInputResultType.StopAiming, 0);
                    break;
                }
            }

            // Stored after every state, including Ended, so Update always replays the newest
            // position.
            _latestDragPosition = position;
            return result;
        }

        private CannonInputResult HandleDragStarted(Vector2 position)
        {
            _isDragging = true;
            _cannonAngleCalculator.ResetInputFilters();

            // A drag that starts in a swap circle counts as not inverted, so if it moves out it
            // aims as a normal upward drag.
            if (IsTouchInSwapArea(ScreenToWorld(position)))
            {
                _invertedInput = false;
            }
            else
            {
                _invertedInput = ScreenToWorld(position).y < _inputCenterAnchor.position.y;
            }

            // Starting a drag never aims or shoots by itself.
            return new CannonInputResult(CannonInputResultType.None, 0);
        }

        private CannonInputResult HandleDragInProgress(Vector2 position)
        {
            CannonInputResult result = HandleDragAfterStart(position, isDragging: true);
            return result;
        }

        private CannonInputResult HandleDragEnded(Vector2 position)
        {
            CannonInputResult result = HandleDragAfterStart(position, isDragging: false);
            return result;
        }

        /// <summary>
        /// Shared by in-progress and ended drags. Inside a swap circle or outside the cone, the
        /// filters are reset and the result is Aim while dragging or StopAiming on release, with no
        /// angle set. Otherwise the drag aims, or on release shoots.
        /// </summary>
        private CannonInputResult HandleDragAfterStart(Vector2 position, bool isDragging)
        {
            var result = new CannonInputResult();

            if (IsTouchInSwapArea(ScreenToWorld(position)))
            {
                _cannonAngleCalculator.ResetInputFilters();
                result.type = isDragging ? CannonInputResultType.Aim : CannonInputResultType.StopAiming;
            }
            else
            {
                float angle = _cannonAngleCalculator.Angle(position, _invertedInput, out bool outOfCone);

                if (outOfCone)
                {
                    _cannonAngleCalculator.ResetInputFilters();
                    result.type = isDragging ? CannonInputResultType.Aim : CannonInputResultType.StopAiming;
                }
                else if (isDragging)
                {
                    result = HandleAim(angle);
                }
                else
                {
                    result = HandleShoot(angle);
                }
            }

            return result;
        }

        private CannonInputResult HandleAim(float angle)
        {
            return new CannonInputResult
            {
                type = CannonInputResultType.Aim,
                angle = angle
            };
        }

        private CannonInputResult HandleShoot(float angle)
        {
            var result = new CannonInputResult();
            _isDragging = false;
            result.type = CannonInputResultType.Shoot;
            result.angle = angle;
            return result;
        }

        /// <summary>
        /// Returns false when no swap area is given. A point counts as inside only when it is
        /// strictly closer than the radius to the queued or the loaded bubble's center.
        /// </summary>
        private bool IsTouchInSwapArea(Vector3 worldTouchPosition)
        {
            if (_swapArea != null)
            {
                float distance = Vector3.Distance(worldTouchPosition, _swapArea.queuedBubbleSwapAreaCenter.position);
                if (distance < _swapArea.queuedBubbleSwapAreaRadius)
                    return true;

                distance = Vector3.Distance(worldTouchPosition, _swapArea.loadedBubbleSwapAreaCenter.position);
                if (distance < _swapArea.loadedBubbleSwapAreaRadius)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Depth is zeroed so the touch sits on the z = 0 plane before distance and height
        /// comparisons.
        /// </summary>
        public Vector3 ScreenToWorld(Vector2 screenPosition)
        {
            Vector3 v3Pos = _gameCamera.ScreenToWorldPoint(screenPosition);
            v3Pos.z = 0;
            return v3Pos;
        }
    }
}
