/*
 * Scene side of the bubble cannon. Model calls (Load, Swap, RemoveCurrentBubble,
 * ChangeBubbleColor) keep the loaded and queued bubble views in step with their data, and a
 * mismatch throws. Drag and tap input goes through CannonInputHelper into a CannonInputResult,
 * which rotates the cannon, draws the aiming line, sets both characters' ducking, or raises
 * RequestShootBubble or RequestSwapBubbles. _isLocked and _isAnimating block all input results.
 * _isAiming makes HandleUpdate replay the last drag each frame. Awake must run before any input or
 * trajectory call, because it builds the helper and the aiming line builder.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonEngine : BaseEngine, ICannonEngine
    {
        private const float LOADING_TIME = 0.3f;

        /// <summary>
        /// AIMING_LINE_MAX_LENGTH and AIMING_LINE_MAX_BOUNCES are not read anywhere in this class.
        /// </summary>
        private const float AIMING_LINE_MAX_LENGTH = 18;
        private const int AIMING_LINE_MAX_BOUNCES = 2;
        
        public Transform cannonBody;
        public Transform queuedBubbleAnchor;
        public Transform loadedBubbleAnchor;
        public Transform aimingLineAnchor;
        public Transform inputAnchor;
        public Transform cannonContainer;
        public AimingLineBehaviour aimingLine;
        public BubblesSwapArea bubblesSwapArea;
        public BubbleBehaviour bubblePrefabForGettingRadius;
        
        public Camera gameCamera;
        public TextMeshPro shotsLeftText;
        public CannonBubblesPool cannonBubblesPool;
        public CannonCharacter cannonCharacter;

        #region public API
        /// <summary>
        /// Payload of a shoot request. predictedBouncesCount holds the bounce count from the last
        /// aiming line that was drawn, and it is not recomputed at shot time.
        /// </summary>
        public struct ShootBubbleVO
        {
            public Vector3 startPosition;
            public float angle;
            public int predictedBouncesCount;
            public bool isFireworkBubble;
        }
        
        public Signal<ShootBubbleVO> RequestShootBubble { get; private set; }

        public Signal RequestSwapBubbles { get; private set; }
        
        /// <summary>
        /// The cannon starts locked, so it ignores input until UpdateLock(false) is called.
        /// </summary>
        public CannonEngine()
        {
            _isLocked = true;
            RequestShootBubble = new Signal<ShootBubbleVO>();
            RequestSwapBubbles = new Signal();
        }
        
        /// <summary>
        /// The prefab is read only for its two radii, which fix the aiming line's cast sizes for
        /// the whole session.
        /// </summary>
        protected void Awake()
        {
            _cannonInputHelper = new CannonInputHelper(inputAnchor, gameCamera, bubblesSwapArea);
            _aimingLineBuilder = new BubbleAimingLineBuilder(bubblePrefabForGettingRadius.GetCollisionRadius(), 
                                                             bubblePrefabForGettingRadius.GetPreCollisionRadius());
        }

        /// <summary>
        /// If the queued view already holds the new current bubble's data, that view is moved to
        /// the loaded anchor instead of spawning a new one. The loaded slot is filled first, then
        /// the queued slot. A queued bubble spawned here starts the character's loading animation
        /// only while loading is enabled, which the win and lose animations turn off.
        /// </summary>
        public void Load(CannonBubbleData currentBubble, CannonBubbleData nextBubble)
        {
            cannonCharacter.ReleaseAnyGrabbedBubble();

            if (!_currentBubbleBehaviour && currentBubble != null)
            {
                if (_nextBubbleBehaviour && _nextBubbleBehaviour.data == currentBubble)
                {
                    // worldPositionStays keeps the bubble where it is on screen. The tween then
                    // slides it to the loaded anchor's origin.
                    _nextBubbleBehaviour.transform.SetParent(loadedBubbleAnchor, true);
                    _nextBubbleBehaviour.transform
                                        .DOLocalMove(Vector3.zero, LOADING_TIME)
                                        .OnComplete(() => { _isAnimating = false; });
                    
                    _currentBubbleBehaviour = _nextBubbleBehaviour;
                    _nextBubbleBehaviour = null;
                }
            }
            
            if (!_currentBubbleBehaviour && currentBubble != null)
            {
                _currentBubbleBehaviour = CreateCannonBubble(currentBubble, loadedBubbleAnchor);
            }

            if (!_nextBubbleBehaviour && nextBubble != null)
            {
                _nextBubbleBehaviour = CreateCannonBubble(nextBubble, queuedBubbleAnchor);
                if (_isCharacterLoadingEnabled)
                    cannonCharacter.PlayLoadAnimation(_nextBubbleBehaviour);
            }
        }

        /// <summary>
        /// The data must belong to the loaded bubble, otherwise this throws. The view is looked up
        /// through the data binding and returned to the pool.
        /// </summary>
        public void RemoveCurrentBubble(CannonBubbleData bubble)
        {
            if (_currentBubbleBehaviour.data != bubble)
            {
                throw new UnityException("Engine current bubble doesn't match the model");
            }

            var bubbleBehaviour = BaseEngine.GetBehaviourFromData<CannonBubbleBehaviour>(bubble);
            cannonBubblesPool.Despawn(bubbleBehaviour);
            _currentBubbleBehaviour = null;
        }

        /// <summary>
        /// Expects the model to have already swapped. The incoming current must be the queued
        /// view's data and the incoming next must be the loaded view's data, or this throws.
        /// </summary>
        public void Swap(CannonBubbleData currentBubble, CannonBubbleData nextBubble)
        {
            if (currentBubble != _nextBubbleBehaviour.data ||
                nextBubble != _currentBubbleBehaviour.data)
                throw new UnityException("Engine current & next bubbles don't match the model");
            
            // Finishes any loading animation first, so the character does not grab or release a
            // bubble that has already moved to the other anchor.
            cannonCharacter.JumpBackToIdleIfLoading();

            _currentBubbleBehaviour.transform.parent = queuedBubbleAnchor;
            _nextBubbleBehaviour.transform.parent = loadedBubbleAnchor;

            // Input stays blocked until the new loaded bubble reaches its anchor after
            // LOADING_TIME.
            _isAnimating = true;
            _currentBubbleBehaviour.transform.DOLocalMove(Vector3.zero, LOADING_TIME);
            _nextBubbleBehaviour.transform.DOLocalMove(Vector3.zero, LOADING_TIME)
                                .OnComplete(() => { _isAnimating = false; });
            
            var tmp = _nextBubbleBehaviour;
            _nextBubbleBehaviour = _currentBubbleBehaviour;
            _currentBubbleBehaviour = tmp;
        }

        public void ChangeBubbleColor(CannonBubbleData bubble)
        {
            var bubbleBehaviour = BaseEngine.GetBehaviourFromData<CannonBubbleBehaviour>(bubble);
            // Only the loaded or the queued bubble can be recolored. Any other bound view throws.
            if (bubbleBehaviour != _currentBubbleBehaviour && bubbleBehaviour != _nextBubbleBehaviour)
                throw new UnityException("Trying to change color of unknown cannon bubble");
            
            bubbleBehaviour.SetColor(bubble.color);
        }

        public void UpdateLock(bool isLocked)
        {
            var oldLocked = _isLocked;
            _isLocked = isLocked;
            // Only a change from unlocked to locked resets the cannon and the characters' ducking.
            // Unlocking, or locking twice, changes nothing else.
            if (_isLocked && !oldLocked)
            {
                RotateBack();
            }
        }

        public void HandleDragInput(Vector2 position, GameplayInputEngine.DragInputState state)
        {
            var result = _cannonInputHelper.HandleDrag(position, state);
            HandleInputResult(result);

            // Stored after handling, so HandleUpdate can replay this position while aiming
            // continues.
            _lastDragPosition = position;
        }

        public void HandleTapInput(Vector2 position)
        {
            var result = _cannonInputHelper.HandleTap(position);
            HandleInputResult(result);
        }

        public void HandleUpdate(float dt)
        {
            // Replays the last drag as InProgress every frame. The angle and aiming line keep
            // updating even when the finger holds still.
            if (_isAiming)
                HandleDragInput(_lastDragPosition, GameplayInputEngine.DragInputState.InProgress);
        }

        /// <summary>
        /// A firework shot skips the input path, the lock and the animation checks. It also never
        /// shows the aiming line.
        /// </summary>
        public void ShootFireworkBubble(float angle)
        {
            Shoot(angle, false, true);
        }

        public void SetShotsLeftDisplay(int amount)
        {
            // The pop only plays when the count changes. DOKill(true) first completes any running
            // scale tween, so the 1.5 start scale is not overridden by an earlier tween.
            if (_currentDisplayedShotsAmount != amount)
            {
                _currentDisplayedShotsAmount = amount;
                shotsLeftText.transform.DOKill(true);
                shotsLeftText.transform.localScale = Vector3.one * 1.5f;
                shotsLeftText.transform.DOScale(Vector3.one, LOADING_TIME);                
            }
            shotsLeftText.text = amount.ToString();
        }

        public void PlayCharacterAnimation(CannonCharacterAnimation animation)
        {
            switch (animation)
            {
                // Only the idle case turns loading animations back on. The cheer case leaves the
                // current setting alone.
                case CannonCharacterAnimation.Idle:
                    _isCharacterLoadingEnabled = true;
                    cannonCharacter.PlayIdleAnimation(); break;
                case CannonCharacterAnimation.Cheer:
                    cannonCharacter.PlayCheerAnimation(); break;
                case CannonCharacterAnimation.Winning:
                    _isCharacterLoadingEnabled = false;
                    cannonCharacter.PlayWinAnimation(); break;
                case CannonCharacterAnimation.Losing:
                    _isCharacterLoadingEnabled = false;
                    cannonCharacter.PlayLooseAnimation(); break;
            }
        }

        public void Hide()
        {
            // Killing the running tween first lets a Hide called right after Show, or the other
            // way round, reverse at once.
            cannonContainer.DOKill();
            cannonContainer.DOLocalMoveY(-10f, LOADING_TIME);
        }

        public void Show()
        {
            cannonContainer.DOKill();
            cannonContainer.DOLocalMoveY(0f, LOADING_TIME);
        }
        
        public BubblesSwapArea.Data GetSwapAreaData()
        {
            return bubblesSwapArea.GetSwapAreaData();
        }

        #endregion

        #region internals

        /// <summary>
        /// The pool places the view under the anchor and it is centered there. The view is also
        /// bound to its data, so GetBehaviourFromData can find it again later.
        /// </summary>
        private CannonBubbleBehaviour CreateCannonBubble(CannonBubbleData bubbleData, Transform anchor)
        {
            var behaviour = cannonBubblesPool.Spawn(anchor);

            behaviour.transform.localPosition = Vector3.zero;

            behaviour.SetColor(bubbleData.color);
            
            BaseEngine.AttachBehaviourToData(bubbleData, behaviour);

            return behaviour;
        }

        private void HandleInputResult(CannonInputResult result)
        {
            // While locked or animating the whole result is ignored, _isAiming included. A drag
            // that began earlier keeps replaying until a result gets through.
            if (_isAnimating || _isLocked)
                return;
            
            switch (result.type)
            {
                case CannonInputResultType.Aim:
                    // Completing any running rotation tween, such as the one from RotateBack,
                    // stops it from overwriting the rotation set here.
                    cannonBody.transform.DOComplete();
                    cannonBody.transform.rotation = Quaternion.Euler(0, 0, result.angle);
                    _lastPredictedBouncesCount = ShowAimingLine(result.angle, false);
                    // The ducking thresholds are hysteretic. The character starts ducking above 45
                    // and stops below 35, and starts below -70 and stops above -60, so small moves
                    // at a threshold do not make it flicker.
                    cannonCharacter.IsDucking = result.angle > (cannonCharacter.IsDucking ? 35 : 45) ||
                                                result.angle < (cannonCharacter.IsDucking ? -60 : -70);
                    // The companion's thresholds are chosen from cannonCharacter.IsDucking, which
                    // the previous statement has just updated.
                    companionCharacter.IsDucking = result.angle > (cannonCharacter.IsDucking ? 60 : 70) ||
                                                   result.angle < (cannonCharacter.IsDucking ? -35 : -45);
                    break;
                case CannonInputResultType.Shoot:
                    Shoot(result.angle, false, false);
                    break;
                case CannonInputResultType.ShootWithAimingLine:
                    Shoot(result.angle, true, false);
                    break;
                case CannonInputResultType.HideAimingLine:
                    aimingLine.Hide();
                    break;
                case CannonInputResultType.RotateBack:
                    RotateBack();
                    aimingLine.Hide();
                    break;
                case CannonInputResultType.SwapBubbles:
                    RequestSwapBubbles.Dispatch();
                    break;
            }

            // Any result other than Aim ends the per-frame replay in HandleUpdate.
            _isAiming = result.type == CannonInputResultType.Aim;
        }

        /// <summary>
        /// Clears both characters' ducking and rotates the cannon back to 0 over LOADING_TIME. An
        /// earlier rotation tween is killed first.
        /// </summary>
        private void RotateBack()
        {
            cannonCharacter.IsDucking = false;
            companionCharacter.IsDucking = false;
            cannonBody.transform.DOKill();
            cannonBody.transform.DORotate(new Vector3(0, 0, 0), LOADING_TIME);
        }
        
        /// <summary>
        /// Needs a loaded bubble, since its color sets the same-color filter and the line's color.
        /// The points between the first and last trajectory point count as bounces, so 4 points
        /// give 2.
        /// </summary>
        private int ShowAimingLine(float angle, bool isHidingAfterShow)
        {
            _aimingLineBuilder.BubbleColor = _currentBubbleBehaviour.data.color;            
            var trajectory = _aimingLineBuilder.GetTrajectory(aimingLineAnchor.position, angle);
            int bouncesCount = trajectory.Count - 2;
            
            if (isHidingAfterShow)
                aimingLine.ShowAndHide(trajectory, _currentBubbleBehaviour.data.color.ToColor());
            else
                aimingLine.Show(trajectory, _currentBubbleBehaviour.data.color.ToColor());

            return bouncesCount;
        }
        
        private void Shoot(float angle, bool isShowingAimingLine, bool isFireworkBubble)
        {
            // The cannon is snapped to the shot angle before RotateBack starts the tween home, so
            // the shot's start position is read with the cannon aimed.
            cannonBody.transform.DOComplete();
            cannonBody.transform.rotation = Quaternion.Euler(0, 0, angle);
            RotateBack();

            if (isShowingAimingLine)
                _lastPredictedBouncesCount = ShowAimingLine(angle, true);
            else
                aimingLine.Hide();
            
            // startPosition is the cannon body's pivot, not the aiming line anchor.
            RequestShootBubble.Dispatch(new ShootBubbleVO()
            {
                startPosition = cannonBody.transform.position,
                angle = angle,
                predictedBouncesCount = _lastPredictedBouncesCount,
                isFireworkBubble = isFireworkBubble
            });
        }
        

        #endregion
        
        #region cannon state

        /// <summary>
        /// The views for the model's current and next bubbles. They are null when that slot is
        /// empty, and Swap exchanges them.
        /// </summary>
        private CannonBubbleBehaviour _currentBubbleBehaviour;
        private CannonBubbleBehaviour _nextBubbleBehaviour;

        #endregion

        #region input state

        private CannonInputHelper _cannonInputHelper;

        #endregion

        #region states

        private BubbleAimingLineBuilder _aimingLineBuilder;
        private bool _isAnimating;
        private bool _isLocked;
        private bool _isAiming;
        private Vector2 _lastDragPosition;
        private int _lastPredictedBouncesCount;
        private int _currentDisplayedShotsAmount;
        /// <summary>
        /// Cleared by the win and lose animations and set again by idle. It decides whether Load
        /// plays the character's loading animation.
        /// </summary>
        private bool _isCharacterLoadingEnabled = true;

        #endregion

        #region references

        public CompanionCharacter companionCharacter;

        #endregion
    }
}
