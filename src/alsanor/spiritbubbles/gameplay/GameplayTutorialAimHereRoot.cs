/*
 * Shows an aim tutorial overlay. On construction it blocks input and plays a fly-in of dark bands,
 * text, arrow and hand. It then loops a hand animation that presses down and drags along a
 * smoothed path through the handPathPoints objects. The path is built once into a
 * HermiteInterpolator; the loop tweens _currentHandPositionTime and Update applies it to the hand.
 * Releasing a drag, or a state change while a shot bubble is active, starts the exit, but only
 * after the intro has finished and only once. The exit kills the loop, plays the reverse animation
 * and dismisses the modal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using alsanor.spiritbubbles.foundation;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayTutorialAimHereRoot : ModalSceneRoot
    {
        public CanvasGroup canvasGroup;
        public Image handImage;
        public Image topDarkImage;
        public Image bottomDarkenImage;
        public Image arrowImage;
        public Image textBackgroundImage;
        public Image touchCircleImage;
        public GameObject handContainer;
        public GameObject fullBlock;
        public TextMeshProUGUI textMesh;
        public List<GameObject> handPathPoints;
        
        /// <summary>
        /// Built in PrepareInterpolator, so it stays null until the intro routine's first frame has
        /// passed.
        /// </summary>
        private HermiteInterpolator _handPositionInterpolator;
        /// <summary>
        /// Path parameter that the hand loop tweens from 0 to 1 and back; it reaches the hand only
        /// while _isUpdatingHandPosition is true.
        /// </summary>
        private float _currentHandPositionTime;
        private bool _isUpdatingHandPosition;
        
        private Sequence _handSequence;
        
        /// <summary>
        /// Together with _isInRoutineFinished this makes StartOutRoutine act at most once and never
        /// before the intro is done.
        /// </summary>
        private bool _isOutRoutineStarted;
        private bool _isInRoutineFinished;

        [Inject] public GameplaySignals _gameplaySignals { private get; set; }
        [Inject] public GameplayStateModel _gameplayStateModel { private get; set; }
        [Inject] public IGameplayInputEngine _gameplayInputEngine { private get; set; }
        
        public override void OnPostConstruct()
        {
            base.OnPostConstruct();
            
            // Listeners added here are removed again in OnDestroy.
            _gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
            _gameplayInputEngine.DragSignal.AddListener(HandleGameplayDragInput);
            
            // Starts the intro at once; exit requests that arrive before it finishes are dropped,
            // not queued.
            StartCoroutine(InRoutine());
        }

        public override bool RequiresDarkBackground => false;

        protected override bool HandleBackButton()
        {
            return false;
        }

        private void OnDestroy()
        {
            _gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
            _gameplayInputEngine.DragSignal.RemoveListener(HandleGameplayDragInput);
        }

        private IEnumerator InRoutine()
        {
            // fullBlock stays active for the whole intro and is switched off only after the hand
            // loop exists.
            SetFullInputBlockEnabled(true);

            canvasGroup.alpha = 0f;
            
            // Waits one frame with the overlay invisible before reading path point positions and
            // placing the hand.
            yield return null;
            
            PrepareInterpolator();
            
            canvasGroup.alpha = 1;
            
            yield return GetInSequence().WaitForCompletion();
            
            CreateHandSequence();
            
            SetFullInputBlockEnabled(false);
            
            _isInRoutineFinished = true;
        }

        private IEnumerator OutRoutine()
        {
            // Killed first so the looping tweens stop writing hand and touch circle values while
            // the exit fades them.
            _handSequence.Kill();
            
            yield return GetOutSequence().WaitForCompletion();
            
            Dismiss();
        }

        private void SetFullInputBlockEnabled(bool isEnabled)
        {
            fullBlock.SetActive(isEnabled);
        }

        private Sequence GetInSequence()
        {
            // From(true) starts each dark band 10 units away, the top one above and the bottom one
            // below, relative to its current spot, and slides it back. From() fades start at alpha
            // 0 and end at the scene's value. The steps are staggered: bands at 0 s, text
            // background at 0.3 s, text and arrow at 0.5 s, and the hand at 0.8 s, so the intro
            // lasts 1.1 s.
            return DOTween.Sequence().Insert(0.0f, topDarkImage.transform.DOMoveY(10f, 0.3f).From(true))
                                              .Insert(0.0f, topDarkImage.DOFade(0, 0.3f).From())
                                              .Insert(0.0f, bottomDarkenImage.transform.DOMoveY(-10f, 0.3f).From(true))                                        
                                              .Insert(0.0f, bottomDarkenImage.DOFade(0, 0.3f).From())
                                              
                                              .Insert(0.3f, textBackgroundImage.transform.DOScale(new Vector3(0f, 1f, 1f), 0.3f).From().SetEase(Ease.OutBack))
                                              .Insert(0.5f, textMesh.DOFade(0, 0.1f).From())
                                              
                                              .Insert(0.5f, arrowImage.DOFade(0, 0.3f).From())
                                              .Insert(0.5f, arrowImage.transform.DOScale(new Vector3(0, 1, 1), 0.3f).From())
                                              
                                              .Insert(0.8f, handImage.DOFade(0, 0.3f).From());
        }

        private Sequence GetOutSequence()
        {
            // Arrow, text background, hand and touch circle start leaving at 0 s. From 0.2 s the
            // dark bands slide 10 units outward from where they are and fade, so everything ends
            // at 0.5 s.
            return DOTween.Sequence().Insert(0f, arrowImage.DOFade(0, 0.3f))
                                              .Insert(0f, arrowImage.DOFade(0, 0.3f))
                                              .Insert(0f, textBackgroundImage.transform.DOScale(new Vector3(0f, 1f, 1f), 0.5f).SetEase(Ease.InBack))
                                              .Insert(0f, handImage.DOFade(0, 0.3f))
                                              .Insert(0f, touchCircleImage.DOFade(0, 0.3f))
                                              
                                              .Insert(0.2f, topDarkImage.transform.DOMoveY(10f, 0.3f).SetRelative())
                                              .Insert(0.2f, topDarkImage.DOFade(0, 0.3f))
                                              .Insert(0.2f, bottomDarkenImage.transform.DOMoveY(-10f, 0.3f).SetRelative())
                                              .Insert(0.2f,bottomDarkenImage.DOFade(0, 0.3f));
        }

        private void PrepareInterpolator()
        {
            // Two passes: the first sums segment lengths and the second turns each point's
            // cumulative length into an offset between 0 and 1.
            var points = new Vector2[handPathPoints.Count];
            var offsets = new float[handPathPoints.Count];

            var totalDistance = 0f;
            GameObject lastObject = null;
            for(var i = 0; i < handPathPoints.Count; i++)
            {
                var handPathPoint = handPathPoints[i];

                if (lastObject != null)
                {
                    totalDistance += (handPathPoint.transform.position - lastObject.transform.position).magnitude;
                }

                points[i] = handPathPoint.transform.position;
                lastObject = handPathPoint;
            }
            
            var distanceInSequence = 0f;
            lastObject = null;
            for(var i = 0; i < handPathPoints.Count; i++)
            {
                var handPathPoint = handPathPoints[i];

                var offset = 0f;
                if (lastObject != null)
                {
                    distanceInSequence += (handPathPoint.transform.position - lastObject.transform.position).magnitude;
                    // For example, segments of length 3 and 1 give a total of 4 and offsets 0,
                    // 0.75 and 1; the first point always gets 0.
                    offset = distanceInSequence / totalDistance;
                }

                offsets[i] = offset;
                lastObject = handPathPoint;
            }

            _handPositionInterpolator = new HermiteInterpolator(points, offsets, 0.02f);
 
            touchCircleImage.color = new Color(1, 1, 1, 0);
            // The touch circle starts invisible and the hand starts 10 units below the first path
            // point, the same idle spot the loop returns to.
            handContainer.transform.position = _handPositionInterpolator.PointAt(0) + Vector2.down * 10;
        }

        private void HandleGameplayStateChanged()
        {
            // Any state change counts once the model reports an active shot bubble.
            if (_gameplayStateModel.activeShotBubble != null)
            {
                StartOutRoutine();
            }
        }

        private void HandleGameplayDragInput(Vector2 position, GameplayInputEngine.DragInputState state)
        {
            // Only a drag release ends the tutorial; every other drag state is ignored.
            if (state == GameplayInputEngine.DragInputState.Up)
            {
                StartOutRoutine();
            }
        }

        private void StartOutRoutine()
        {
            if (!_isOutRoutineStarted && _isInRoutineFinished)
            {
                _isOutRoutineStarted = true;
                StartCoroutine(OutRoutine());
            }
        }

        private void Update()
        {
            if (_isUpdatingHandPosition)
            {
                // Runs each frame between the loop's 1 s and 3 s callbacks, mapping the tweened
                // parameter to a point on the path.
                handContainer.transform.position = _handPositionInterpolator.PointAt(_currentHandPositionTime);
            }
        }

        private void CreateHandSequence()
        {
            // Idle position 10 units below the path start; the hand sits here at the start and end
            // of each cycle.
            var offsetStartPosition = _handPositionInterpolator.PointAt(0) + Vector2.down * 10;

            // Loops until OutRoutine kills it. Each cycle idles until 0.9 s, then presses onto the
            // path start while the touch circle pops to 1.5 and settles to 1. It drags forward
            // along the path from 1 to 2 s and back to the start from 2 to 3 s. At 3 s it lifts
            // and returns, and the empty callback pads the cycle to 3.5 s.
            _handSequence = DOTween.Sequence().SetLoops(-1)
                
                  // idle
                  .Insert(0f, touchCircleImage.transform.DOScale(0f, 0))
                  .Insert(0f, handContainer.transform.DOMove(offsetStartPosition, 0.3f))

                  // down
                  .Insert(0.9f, handContainer.transform.DOMove(_handPositionInterpolator.PointAt(0), 0.1f))
                  .Insert(0.9f, handContainer.transform.DOScale(0.9f, 0.1f))
                  .Insert(0.9f, touchCircleImage.DOFade(1, 0.1f))
                  .Insert(0.9f, touchCircleImage.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutSine))

                  // dragging
                  .Insert(1f, touchCircleImage.transform.DOScale(1f, 0.1f).SetEase(Ease.InSine))
                  .InsertCallback(1f, () => _isUpdatingHandPosition = true)
                  .Insert(1f, DOTween.To(() => _currentHandPositionTime, x => _currentHandPositionTime = x, 1f, 1f)
                                     .SetEase(Ease.InOutSine))

                  // up
                  .Insert(2f, DOTween.To(() => _currentHandPositionTime, x => _currentHandPositionTime = x, 0f, 1f)
                                     .SetEase(Ease.InOutSine))
                  .InsertCallback(3f, () => _isUpdatingHandPosition = false)
                  .Insert(3f, touchCircleImage.DOFade(0, 0.1f))
                  .Insert(3f, touchCircleImage.transform.DOScale(0f, 0.1f))
                  .Insert(3f, handContainer.transform.DOMove(offsetStartPosition, 0.3f))
                  .Insert(3f, handContainer.transform.DOScale(1f, 0.1f))

                // time between repeats
                  .InsertCallback(3.5f, () => { });
        }

        /// <summary>
        /// Draws the hand path in the scene view as red spheres joined by lines, in list order.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void OnDrawGizmos()
        {
            GameObject lastPoint = null;
            
            foreach (var point in handPathPoints)
            {
                Gizmos.color = Color.red;
                if (lastPoint != null)
                {
                    Gizmos.DrawLine(lastPoint.transform.position, point.transform.position);
                }
                Gizmos.DrawSphere(point.transform.position, 1);

                lastPoint = point;
            }
        }
    }
}
