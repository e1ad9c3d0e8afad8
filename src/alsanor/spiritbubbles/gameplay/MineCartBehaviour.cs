/*
 * Moves the mine cart through queued waypoints one at a time at a fixed speed using DOTween, and
 * reports what it touches on the way. Each arrival dispatches MineCartArrivedAtWaypointSignal on
 * the engine and starts the next queued move. The collider reporter is active only while moving,
 * so lifting balloons and grid nodes are reported only then.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class MineCartBehaviour : MonoBehaviour
	{
		private const float SPEED = 7;
		
		public ColliderEventsReporter colliderEventsReporter;
		
		[HideInInspector] public MineCartObjectiveEngine engine;
		
		private bool _isMoving;
		private Queue<MineCartWaypointBehaviour> _waypointsQueue = new Queue<MineCartWaypointBehaviour>();

		private void Awake()
		{
			SetIsMoving(false);
		}

		private void SetIsMoving(bool isMoving)
		{
			_isMoving = isMoving;
			colliderEventsReporter.gameObject.SetActive(isMoving);
		}

		private void OnEnable()
		{
			colliderEventsReporter.triggerEnterSignal.AddListener(HandleTriggerEnter);
		}

		private void OnDisable()
		{
			colliderEventsReporter.triggerEnterSignal.RemoveListener(HandleTriggerEnter);
		}

		public void MoveToWaypoint(MineCartWaypointBehaviour waypointBehaviour)
		{
			_waypointsQueue.Enqueue(waypointBehaviour);
			MoveToNextWaypoint();
		}

		private void MoveToNextWaypoint()
		{
			if (_waypointsQueue.Count == 0) return;
			
			// A request made while moving stays queued, and the OnComplete callback picks it up
			// after arrival.
			if (!_isMoving)
			{
				SetIsMoving(true);
				
				var nextWaypoint = _waypointsQueue.Dequeue();
				// Dividing distance by SPEED keeps the speed constant: a waypoint 14 units away
				// takes 2 seconds.
				float duration = ((nextWaypoint.transform.position - transform.position).magnitude / SPEED);
				transform.DOMove(nextWaypoint.transform.position, duration).OnComplete(() =>
				{
					// The moving flag is cleared before the recursive call so that the next queued
					// move can start.
					SetIsMoving(false);
					engine.MineCartArrivedAtWaypointSignal.Dispatch(nextWaypoint.data);
					MoveToNextWaypoint();
				});	
			}
		}

		private void HandleTriggerEnter(Collider2D otherCollider)
		{
			if (otherCollider.CompareTag(Tags.LIFTING_BALLOON)) 
			{
				LiftingBalloonColliderBehaviour liftingBalloonCollider = otherCollider.GetComponent<LiftingBalloonColliderBehaviour>();
				if (liftingBalloonCollider) 
				{
					LiftingBalloonBehaviour liftingBalloon = liftingBalloonCollider.liftingBalloon;
					engine.MineCartEnteredLiftingBalloon.Dispatch(liftingBalloon.data);
				}
			}
			else if (!otherCollider.CompareTag(Tags.MINE_CART))
			{
				GridNodeBehaviour gridNodeBehaviour = otherCollider.GetComponent<GridNodeBehaviour>();
				if (gridNodeBehaviour)
				{
					engine.MineCartBlockedByGridNodeSignal.Dispatch(gridNodeBehaviour.data);
				}
			}
		}
	}
	
}
