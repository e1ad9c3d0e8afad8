/*
 * Drives the cannon from player input and requests fireball shots. Drag and tap positions go
 * through the input helper, and the result type decides what happens next: the cannon body turns
 * and the aiming line is drawn, the line is hidden, or a shot goes out through the
 * RequestShootFireball signal. While the last result was an aim, each update re-feeds the last
 * drag position, so aiming stays live without new input. Show, Shoot and Hide slide the cannon
 * container in or out with DOTween, killing any running tween first so the moves do not compete.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireballCannonEngine : BaseEngine, IBaseEngine, IFireballCannonEngine
	{
		public struct ShootFireballVO
		{
			public Vector3 startPosition;
			public float angle;
		}

		public Transform inputAnchor;
		public Transform aimingLineAnchor;
		public Camera gameCamera;

		public Transform cannonBody;
		public Transform cannonContainer;
		public CannonCharacter cannonCharacter;
		public CompanionCharacter companionCharacter;
		public AimingLineBehaviour aimingLine;
		public BubbleBehaviour bubblePrefabForGettingRadius;
		public ParticleSystem fireParticleSystem;
		public ParticleSystem shotParticleSystem;

		private CannonInputHelper _cannonInputHelper;
		private FireballAimingLineBuilder _aimingLineBuilder;
		/// <summary>
		/// Kept so HandleUpdate can repeat the last drag as an in-progress drag each frame.
		/// </summary>
		private Vector2 _lastDragPosition;
		/// <summary>
		/// True only when the most recent input result was Aim; any other result, PauseAiming
		/// included, clears it.
		/// </summary>
		private bool _isAiming;

		private readonly Color AIMING_LINE_COLOR = new Color(1f, 0.5f, 0f);
		private const float LOADING_TIME = 0.3f;

		public FireballCannonEngine() : base()
		{
			RequestShootFireball = new Signal<ShootFireballVO>();
		}

		public void Show()
		{
			fireParticleSystem.Play(true);
			cannonContainer.DOKill();
			cannonContainer.DOLocalMoveY(0f, LOADING_TIME);
		}

		public void Shoot()
		{
			shotParticleSystem.Play(true);
			fireParticleSystem.Stop(true);
			cannonContainer.DOKill();
			// The exit after a shot takes 2 seconds, slower than Hide's LOADING_TIME retreat to
			// the same -10 offset.
			cannonContainer.DOLocalMoveY(-10, 2f);
		}

		public void Hide()
		{
			fireParticleSystem.Stop(true);
			cannonContainer.DOKill();
			cannonContainer.DOLocalMoveY(-10, LOADING_TIME);
		}

		public void HandleDragInput(Vector2 position, GameplayInputEngine.DragInputState state)
		{
			CannonInputResult result = _cannonInputHelper.HandleDrag(position, state);
			HandleInputResult(result);
			_lastDragPosition = position;
		}

		public void HandleTapInput(Vector2 position)
		{
			CannonInputResult result = _cannonInputHelper.HandleTap(position);
			HandleInputResult(result);
		}

		public void HandleUpdate(float dt)
		{
			if (_isAiming)
			{
				HandleDragInput(_lastDragPosition, GameplayInputEngine.DragInputState.InProgress);
			}
		}

		public Signal<ShootFireballVO> RequestShootFireball { get; private set; }

		void Awake()
		{
			_cannonInputHelper = new CannonInputHelper(inputAnchor, gameCamera, null);
			_aimingLineBuilder = new FireballAimingLineBuilder();
			// A zero duration puts the container at its hidden -10 offset at once, so Show later
			// slides it up to 0.
			cannonContainer.DOLocalMoveY(-10, 0f);
		}

		private void HandleInputResult(CannonInputResult result)
		{
			switch (result.type)
			{
			case CannonInputResultType.Aim:
			{
				// Completing any rotation tween first stops a running RotateBack from overwriting
				// the rotation set next.
				cannonBody.transform.DOComplete();
				cannonBody.transform.rotation = Quaternion.Euler(0f, 0f, result.angle);
				ShowAimingLine(result.angle, false);
				// The thresholds depend on the current ducking state, which gives hysteresis: at
				// 40 degrees a ducking character keeps ducking (above 35) while a standing one
				// stays up (not above 45), and at -65 a ducking one stays down (below -60) while a
				// standing one stays up (not below -70).
				cannonCharacter.IsDucking = result.angle > (cannonCharacter.IsDucking ? 35 : 45) || result.angle < (cannonCharacter.IsDucking ? -60 : -70);
				companionCharacter.IsDucking = result.angle > (cannonCharacter.IsDucking ? 60 : 70) || result.angle < (cannonCharacter.IsDucking ? -35 : -45);
				break;
			}
			case CannonInputResultType.PauseAiming:
				aimingLine.Hide();
				break;
			case CannonInputResultType.StopAiming:
				RotateBack();
				aimingLine.Hide();
				break;
			case CannonInputResultType.AimAndShoot:
				Shoot(result.angle, true, false);
				break;
			case CannonInputResultType.Shoot:
				Shoot(result.angle, false, false);
				break;
			}
			_isAiming = result.type == CannonInputResultType.Aim;
		}

		private void RotateBack()
		{
			cannonCharacter.IsDucking = false;
			companionCharacter.IsDucking = false;
			cannonBody.transform.DOKill();
			cannonBody.transform.DORotate(new Vector3(0f, 0f, 0f), LOADING_TIME, RotateMode.Fast);
		}

		private void ShowAimingLine(float angle, bool isHidingAfterShow)
		{
			List<Vector3> trajectory = _aimingLineBuilder.GetTrajectory(aimingLineAnchor.position, angle);
			if (isHidingAfterShow)
			{
				aimingLine.ShowAndHide(trajectory, AIMING_LINE_COLOR);
			}
			else
			{
				aimingLine.Show(trajectory, AIMING_LINE_COLOR);
			}
		}

		private void Shoot(float angle, bool isShowingAimingLine, bool isFireworkBubble)
		{
			// Snapping to the shot angle and then starting RotateBack makes the cannon visibly
			// spring back to zero from where it fired.
			cannonBody.transform.DOComplete();
			cannonBody.transform.rotation = Quaternion.Euler(0f, 0f, angle);
			RotateBack();

			if (isShowingAimingLine)
			{
				ShowAimingLine(angle, true);
			}
			else
			{
				aimingLine.Hide();
			}

			// Listeners receive the cannon body's world position and the same angle used for the
			// rotation and the aiming line.
			RequestShootFireball.Dispatch(new ShootFireballVO() { startPosition = cannonBody.transform.position, angle = angle });
		}
	}
}
