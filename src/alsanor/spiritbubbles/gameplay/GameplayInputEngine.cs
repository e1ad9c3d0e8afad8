/*
 * Turns pointer presses into either a single tap or a drag sequence for gameplay. OnPointerDown
 * records where the press began and starts a coroutine that polls mouse and touch state every
 * frame until release. The press becomes a drag once it moves past the event system's pixel drag
 * threshold or lasts longer than the tap time. A drag dispatches Started, then InProgress each
 * frame, then Ended on release; a press that never became a drag dispatches a tap. While any token
 * from LockInput is held, new presses are ignored and a press already running is cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using alsanor.spiritbubbles.foundation;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayInputEngine : BaseEngine, IGameplayInputEngine, IPointerDownHandler
    {
        /// <summary>
        /// Measured in unscaled seconds, so time scale changes do not affect it. A press held still
        /// for more than 0.2 s turns into a drag without moving.
        /// </summary>
        const float TAP_TIME_THRESHOLD = 0.2f;

        float _unscaledDeltaTimeSinceTouchStart;
        bool _isDragging;
        Vector2 _initialInputPosition;

        /// <summary>
        /// Input counts as blocked while this list is non-empty. Each LockInput adds a new token,
        /// so every lock needs its own UnlockInput before input resumes.
        /// </summary>
        readonly List<BlockGameplayInputToken> _blockTokens = new List<BlockGameplayInputToken>();

        public GameplayInputEngine()
        {
            DragSignal = new Signal<Vector2, DragInputState>();
            TapSignal = new Signal<Vector2>();
        }

        public BlockGameplayInputToken LockInput()
        {
            var token = new BlockGameplayInputToken();
            _blockTokens.Add(token);
            return token;
        }

        public void UnlockInput(BlockGameplayInputToken token)
        {
            _blockTokens.Remove(token);
        }

        public Signal<Vector2, DragInputState> DragSignal { get; private set; }

        public Signal<Vector2> TapSignal { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Presses that arrive while a drag is running are ignored, so only one drag is tracked
            // at a time.
            if (_isDragging || IsInputBlocked) return;

            _initialInputPosition = eventData.position;
            StartDraggingCoroutine();
        }

        bool IsInputBlocked
        {
            get
            {
                return _blockTokens.Count > 0;
            }
        }
        void StartDraggingCoroutine()
        {
            _unscaledDeltaTimeSinceTouchStart = 0f;

            StartCoroutine(DraggingCoroutine());
        }

        IEnumerator DraggingCoroutine()
        {
            var pixelDragThreshold = EventSystem.current.pixelDragThreshold;
            // Comparing squared lengths avoids a square root. For example, a 10 px threshold
            // becomes 100 and is compared against sqrMagnitude.
            var pixelDragThresholdSquared = pixelDragThreshold * pixelDragThreshold;

            Vector2 lastActiveTouchPosition = Vector2.zero;
            var hadActiveTouch = false;

            while (HasActiveTouch())
            {
                // Blocking mid-press sends Cancelled with the last known position, which is zero
                // if this is the first frame. Clearing hadActiveTouch then suppresses both the tap
                // and Ended.
                if (IsInputBlocked)
                {
                    hadActiveTouch = false;
                    DragSignal.Dispatch(lastActiveTouchPosition, DragInputState.Cancelled);
                    break;
                }

                hadActiveTouch = true;
                lastActiveTouchPosition = GetActiveTouchPosition();

                var deltaSquared = (lastActiveTouchPosition - _initialInputPosition).sqrMagnitude;

                if (!_isDragging)
                {
                    // Example with a 10 px threshold: a move of 11 px gives 121 > 100 and starts a
                    // drag, while a move of 5 px gives 25 and waits for the time limit.
                    if (deltaSquared > pixelDragThresholdSquared || _unscaledDeltaTimeSinceTouchStart > TAP_TIME_THRESHOLD)
                    {
                        _isDragging = true;
                        DragSignal.Dispatch(lastActiveTouchPosition, DragInputState.Started);
                    }

                    // Time is added after the check, so the first frame always tests against zero
                    // elapsed time.
                    _unscaledDeltaTimeSinceTouchStart += Time.unscaledDeltaTime;
                }

                // On the frame of promotion both Started and InProgress are dispatched, with the
                // same position.
                if (_isDragging)
                {
                    DragSignal.Dispatch(lastActiveTouchPosition, DragInputState.InProgress);
                }

                yield return null;
            }

            // If the touch had already ended before the first frame ran, no signal is sent at all.
            if (hadActiveTouch)
            {
                if (!_isDragging)
                {
                    TapSignal.Dispatch(lastActiveTouchPosition);
                }
                else
                {
                    DragSignal.Dispatch(lastActiveTouchPosition, DragInputState.Ended);
                }
            }

            // Resetting here lets the next OnPointerDown pass the guard.
            _isDragging = false;

        }

        static bool HasActiveTouch()
        {
            return (Input.mousePresent && Input.GetMouseButton(0)) || (Input.touchCount > 0);
        }

        static Vector2 GetActiveTouchPosition()
        {
            // The mouse position is used only when there are no touches; otherwise the first touch
            // wins.
            if (Input.mousePresent && Input.touchCount == 0)
            {
                return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }

            return Input.GetTouch(0).position;
        }

        public enum DragInputState
        {
            Started,
            InProgress,
            Ended,
            Cancelled,
            /// <summary>
            /// Up is an alias with the same value as Ended, so switches cannot have separate cases
            /// for both.
            /// </summary>
            Up = Ended
        }
    }
}
