/*
 * Moves its own transform upward as the level scroll and turns the sensor colliders' stay events
 * into signals for the controller. Setup must run first: it caches the transform, measures how far
 * the scroll may travel and activates only the sensors the objective uses. Move accelerates and
 * StopWithDeceleration brakes, each then translating by speed times dt, cut to the remaining
 * distance; Stop zeroes speed at once. Speed changes pass through EvaluateStartStopped, which
 * raises the started and stopped signals on changes to and from zero, and running out of distance
 * raises ReachedLevelTopSignal.
 */
using System;
using Alsanor.Signals;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class LevelScrollEngine : BaseEngine, ILevelScrollEngine
	{
		/// <summary>
		/// Units per second at full speed.
		/// </summary>
		private const float SCROLLING_SPEED = 5.5f;
		/// <summary>
		/// Lerp factor per second for both speeding up and braking; because Mathf.Lerp clamps its
		/// factor, a factor times dt of 1 or more reaches the target in one step.
		/// </summary>
		private const float SCROLLING_SPEED_CHANGE_COEFF = 4f;
		/// <summary>
		/// Speed a stopped scroll starts from, and the speed below which braking drops straight to
		/// zero.
		/// </summary>
		private const float SCROLLING_STOP_SPEED_THRESHOLD = 0.12f;

		public ColliderStayEventsReporter bottomSensor;
		public ColliderStayEventsReporter objectiveBalloonSensor;
		public ColliderStayEventsReporter delimitersSensor;
		public ColliderStayEventsReporter mineCartSensor;
		public ColliderStayEventsReporter pigeonHouseSensor;

		public Transform screenTop;
		public Transform cullingTop;

		protected Transform _transform;

		protected float _movementSpeed;
		/// <summary>
		/// Remaining upward travel, lowered by each step and kept at zero or above by the clamp in
		/// ApplyMovementSpeed.
		/// </summary>
		protected float _distanceAllowedToMove;
		/// <summary>
		/// Travel measured at Setup, kept only for the completion percentage.
		/// </summary>
		private float _initialDistanceAllowedToMove;

		public float DistanceAllowedToMove
		{
			get { return _distanceAllowedToMove; }
		}

		#region Signals

		public Signal StartedScrollingSignal { get; private set; }
		public Signal StoppedScrollingSignal { get; private set; }
		public Signal<GridNodeData> GridNodeStaysInTriggerSignal { get; private set; }
		public Signal ReachedLevelTopSignal { get; private set; }
		public Signal ObjectiveBalloonStaysInTriggerSignal { get; private set; }
		public Signal DelimiterStaysInTriggerSignal { get; private set; }
		public Signal MineCartStaysInTriggerSignal { get; private set; }
		public Signal GameplayStoryElementStaysInTriggerSignal { get; private set; }
		public Signal PigeonHouseStaysInTriggerSignal { get; private set; }
		public Signal<FireObjectiveFlammableData> FlammableStaysInTriggerSignal { get; private set; }

		#endregion

		public LevelScrollEngine()
		{
			StartedScrollingSignal = new Signal();
			StoppedScrollingSignal = new Signal();
			GridNodeStaysInTriggerSignal = new Signal<GridNodeData>();
			ObjectiveBalloonStaysInTriggerSignal = new Signal();
			ReachedLevelTopSignal = new Signal();
			DelimiterStaysInTriggerSignal = new Signal();
			MineCartStaysInTriggerSignal = new Signal();
			GameplayStoryElementStaysInTriggerSignal = new Signal();
			PigeonHouseStaysInTriggerSignal = new Signal();
			FlammableStaysInTriggerSignal = new Signal<FireObjectiveFlammableData>();
		}

		public void Setup(float levelHeight, config.ObjectiveType objectiveType)
		{
			_transform = transform;
			CalculateDistanceToMove(levelHeight);
			DisableUnnecessarySensors(objectiveType);
		}

		public void Move(float dt)
		{
			Accelerate(dt);
			ApplyMovementSpeed(dt);
		}

		public void StopWithDeceleration(float dt)
		{
			Decelerate(dt);
			ApplyMovementSpeed(dt);
		}

		public void Stop()
		{
			StopMovement();
		}

		public bool IsMoving()
		{
			return _movementSpeed > 0f;
		}

		public float GetCurrentScreenTopY()
		{
			return screenTop.transform.position.y;
		}

		public float GetCurrentCullingTopY()
		{
			return cullingTop.transform.position.y;
		}

		public int GetLevelCompletionPercent()
		{
			// Guards the division when the level needed no scrolling.
			if (_initialDistanceAllowedToMove <= 0f)
			{
				return 0;
			}

			// Example: initial 40 and remaining 10 give 1 - 0.25 = 0.75, which is returned as 75.
			var normalizedProgress = 1f - (_distanceAllowedToMove / _initialDistanceAllowedToMove);
			var percentRounded = Mathf.RoundToInt(normalizedProgress * 100f);
			return percentRounded;
		}

		private void CalculateDistanceToMove(float levelHeight)
		{
			// Example: levelHeight 50 with the screen top at y 8 allows 42 units; a screen top
			// already above levelHeight gives 0.
			_distanceAllowedToMove = levelHeight - screenTop.transform.position.y;
			_distanceAllowedToMove = Mathf.Max(0f, _distanceAllowedToMove);

			_initialDistanceAllowedToMove = _distanceAllowedToMove;
		}

		private void DisableUnnecessarySensors(config.ObjectiveType objectiveType)
		{
			// The bottom sensor serves PigeonHouse, Transfer, Collectibles and Fire, and each
			// other sensor serves one type. An objective type named nowhere here leaves all five
			// sensors inactive.
			var bottomSensorUsed = (objectiveType == config.ObjectiveType.PigeonHouse) ||
				objectiveType == config.ObjectiveType.Transfer ||
				objectiveType == config.ObjectiveType.Collectibles ||
				objectiveType == config.ObjectiveType.Fire;

			var objectiveBalloonSensorUsed = objectiveType == config.ObjectiveType.Balloon;
			var delimitersSensorUsed = objectiveType == config.ObjectiveType.Fire;
			var mineCartSensorUsed = objectiveType == config.ObjectiveType.MineCart;
			var pigeonHouseSensorUsed = objectiveType == config.ObjectiveType.PigeonHouse;

			bottomSensor.gameObject.SetActive(bottomSensorUsed);
			objectiveBalloonSensor.gameObject.SetActive(objectiveBalloonSensorUsed);
			delimitersSensor.gameObject.SetActive(delimitersSensorUsed);
			mineCartSensor.gameObject.SetActive(mineCartSensorUsed);
			pigeonHouseSensor.gameObject.SetActive(pigeonHouseSensorUsed);
		}

		private void OnEnable()
		{
			// Listeners are attached even to sensors that Setup deactivates; those inactive
			// objects simply receive no stay events.
			bottomSensor.triggerStaySignal.AddListener(HandleBottomTriggerStay);
			objectiveBalloonSensor.triggerStaySignal.AddListener(HandleObjectiveBalloonTriggerStay);
			delimitersSensor.triggerStaySignal.AddListener(HandleDelimitersTriggerStay);
			mineCartSensor.triggerStaySignal.AddListener(HandleMineCartTriggerStay);
			pigeonHouseSensor.triggerStaySignal.AddListener(HandlePigeonHouseTriggerStay);
		}

		private void OnDisable()
		{
			bottomSensor.triggerStaySignal.RemoveListener(HandleBottomTriggerStay);
			objectiveBalloonSensor.triggerStaySignal.RemoveListener(HandleObjectiveBalloonTriggerStay);
			delimitersSensor.triggerStaySignal.RemoveListener(HandleDelimitersTriggerStay);
			mineCartSensor.triggerStaySignal.RemoveListener(HandleMineCartTriggerStay);
			pigeonHouseSensor.triggerStaySignal.RemoveListener(HandlePigeonHouseTriggerStay);
		}

		private void HandleBottomTriggerStay(Collider2D otherCollider)
		{
			// A collider can match more than one branch here, since each check runs on its own.
			if (TagsHelper.IsConnectableToGrid(otherCollider.tag))
			{
				var gridNodeBehaviour = otherCollider.GetComponent<GridNodeBehaviour>();
				var gridNode = gridNodeBehaviour.data;
				// Dropped nodes, and behaviours with no data, do not hold the scroll.
				if (gridNode != null &&
					!gridNode.isDropped)
				{
					GridNodeStaysInTriggerSignal.Dispatch(gridNode);
				}
			}

			if (otherCollider.tag == Tags.FLAMMABLE)
			{
				var flammableData = otherCollider.GetComponent<FireObjectiveFlammableBehaviour>().data;
				if (flammableData != null)
				{
					FlammableStaysInTriggerSignal.Dispatch(flammableData);
				}
			}

			CheckForGameplayStoryElements(otherCollider);
		}

		private void HandleObjectiveBalloonTriggerStay(Collider2D otherCollider)
		{
			if (otherCollider.CompareTag(Tags.OBJECTIVE_BALLOON))
			{
				ObjectiveBalloonStaysInTriggerSignal.Dispatch();
			}

			CheckForGameplayStoryElements(otherCollider);
		}

		private void HandleDelimitersTriggerStay(Collider2D otherCollider)
		{
			if (otherCollider.CompareTag(Tags.DELIMITER))
			{
				DelimiterStaysInTriggerSignal.Dispatch();
			}

			CheckForGameplayStoryElements(otherCollider);
		}

		private void HandleMineCartTriggerStay(Collider2D otherCollider)
		{
			if (otherCollider.CompareTag(Tags.MINE_CART))
			{
				MineCartStaysInTriggerSignal.Dispatch();
			}

			CheckForGameplayStoryElements(otherCollider);
		}

		/// <summary>
		/// Called from every sensor handler except the pigeon house one.
		/// </summary>
		private void CheckForGameplayStoryElements(Collider2D otherCollider)
		{
			if (otherCollider.CompareTag(Tags.GAMEPLAY_STORY_ELEMENT))
			{
				GameplayStoryElementStaysInTriggerSignal.Dispatch();
			}
		}

		private void HandlePigeonHouseTriggerStay(Collider2D otherCollider)
		{
			if (otherCollider.CompareTag(Tags.PIGEON_HOUSE))
			{
				PigeonHouseStaysInTriggerSignal.Dispatch();
			}
		}

		#region Level Scroll

		private void Accelerate(float dt)
		{
			var movementSpeedBefore = _movementSpeed;

			// A stopped scroll starts at the threshold speed rather than at zero.
			if (_movementSpeed <= 0f)
			{
				_movementSpeed = SCROLLING_STOP_SPEED_THRESHOLD;
			}

			if (_movementSpeed < SCROLLING_SPEED)
			{
				// Example: from 0.12 with dt 0.02, the factor is 0.08, so speed becomes 0.12 +
				// 5.38 × 0.08 ≈ 0.55.
				_movementSpeed = Mathf.Lerp (_movementSpeed, SCROLLING_SPEED, SCROLLING_SPEED_CHANGE_COEFF * dt);
				_movementSpeed = Mathf.Min (_movementSpeed, SCROLLING_SPEED);
			}
			else
			{
				_movementSpeed = SCROLLING_SPEED;
			}

			EvaluateStartStopped(movementSpeedBefore);
		}

		private void Decelerate(float dt)
		{
			// Example: from 5.5 with dt 0.02, speed becomes 5.06. Below 0.12 it is set to zero,
			// and if speed was already zero StopMovement sees no change and raises nothing.
			_movementSpeed = Mathf.Lerp (_movementSpeed, 0f, SCROLLING_SPEED_CHANGE_COEFF * dt);
			if (_movementSpeed < SCROLLING_STOP_SPEED_THRESHOLD)
			{
				StopMovement();
			}
		}

		private void StopMovement()
		{
			var movementSpeedBefore = _movementSpeed;
			_movementSpeed = 0f;
			EvaluateStartStopped(movementSpeedBefore);
		}

		private void ApplyMovementSpeed(float dt)
		{
			if (_movementSpeed > 0f)
			{
				float movementMagnitude = _movementSpeed * dt;
				// Cutting the step to the remaining distance stops the scroll exactly at the top:
				// with 0.05 left, speed 5.5 and dt 0.02, the 0.11 step becomes 0.05.
				movementMagnitude = Mathf.Clamp(movementMagnitude, 0f, _distanceAllowedToMove);
				_transform.Translate(movementMagnitude * Vector3.up);
				_distanceAllowedToMove -= movementMagnitude;

				ResolveReachingLevelTop();
			}

		}

		private void ResolveReachingLevelTop()
		{
			var movementSpeedBefore = _movementSpeed;

			// Speed is zeroed before the signal, so a listener that calls Stop finds it already
			// zero. The stopped signal then fires once, after ReachedLevelTopSignal.
			if (_distanceAllowedToMove <= 0f)
			{
				_movementSpeed = 0f;
				ReachedLevelTopSignal.Dispatch();
			}

			EvaluateStartStopped(movementSpeedBefore);
		}

		private void EvaluateStartStopped(float movementSpeedBefore)
		{
			// The exact zero checks hold because speed only becomes zero through direct assignment
			// or its default.
			if (movementSpeedBefore.Equals(0f) && _movementSpeed > 0f)
			{
				StartedScrollingSignal.Dispatch();
			}
			else if (movementSpeedBefore > 0f && _movementSpeed.Equals(0f))
			{
				StoppedScrollingSignal.Dispatch();
			}
		}
		#endregion
	}
}
