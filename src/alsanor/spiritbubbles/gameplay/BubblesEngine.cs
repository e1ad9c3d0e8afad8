/*
 * Links each BubbleData to a pooled BubbleBehaviour and drives its physics. SpawnBubble takes a
 * behaviour from the pool, places it, and attaches it and its grid node behaviour to the data, and
 * the other public methods then find the behaviour through GetBehaviourFromData. The physics setup
 * for each phase (grid, shot, drop, fall-through, despawn) is delegated to
 * GameElementPhysicsSetupHelper. Collision callbacks from the behaviours come in through the
 * *Started methods and go back out as signals that carry only data. One fire and one shine
 * particle system are shared and reparented onto whichever bubble is burning.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
	public class BubblesEngine : BaseEngine, IBubblesEngine
	{
		public struct GridBubbleVO
		{
			public BubbleData bubble;
			public int gridX;
			public int gridY;
		}

		public struct BubbleConnectionVO
		{
			public BubbleData bubble;
			public GridNodeData otherElementNodeData;

			public BubbleConnectionVO(BubbleData bubble, GridNodeData otherElementNodeData)
			{
				this.bubble = bubble;
				this.otherElementNodeData = otherElementNodeData;
			}
		}

		/// <summary>
		/// Impulse magnitude for a shot. It scales a unit direction vector, so every shot starts
		/// with the same momentum whatever its angle.
		/// </summary>
		private const float SHOOTING_BUBBLE_POWER = 110f;
		/// <summary>
		/// Upper bound on the random drop impulse, since it scales a point inside the unit circle;
		/// the torque below is drawn from -10 to 10.
		/// </summary>
		private const float DROP_BUBBLE_RANDOM_FORCE_POWER = 20f;
		private const float DROP_BUBBLE_RANDOM_TORQUE = 10f;
		public BubblesPool bubblesPool;
		public HexGrid hexGrid;
		public ParticleSystem bubbleFireParticleSystem;
		public ParticleSystem bubbleShineParticleSystem;
		
		public Signal<BubbleData, BubbleData> BubbleBubblePreCollidesSignal { get; private set; }
		public Signal<BubbleData, BubbleData> BubbleBubbleCollidesSignal { get; private set; }
		public Signal<BubbleData, LiftingBalloonData> BubbleLiftingBalloonCollisionSignal { get; private set; }
		public Signal<BubbleData, ShotBubbleObstacleType> BubbleObstacleCollidesSignal { get; private set; }
		public Signal<List<BubbleNeighborsVO>> RequestJointsCreationSignal { get; private set; }
	
		/// <summary>
		/// All signals are created here, so listeners can subscribe as soon as the engine exists.
		/// </summary>
		public BubblesEngine()
		{
			BubbleBubblePreCollidesSignal = new Signal<BubbleData, BubbleData>();
			BubbleBubbleCollidesSignal = new Signal<BubbleData, BubbleData>();
			BubbleLiftingBalloonCollisionSignal = new Signal<BubbleData,LiftingBalloonData>();
			BubbleObstacleCollidesSignal = new Signal<BubbleData, ShotBubbleObstacleType>();
			RequestJointsCreationSignal = new Signal<List<BubbleNeighborsVO>>();
		}

		/// <summary>
		/// Places a grid bubble at the world centre of its cell, configures it as a resting grid
		/// element, and records that world y as the node's initial height for physics culling.
		/// </summary>
		public void CreateBubble(GridBubbleVO gridBubble)
		{
			var bubbleData = gridBubble.bubble;
			var gridPosition = hexGrid.ToWorldPosition(new IntVector2(gridBubble.gridX, gridBubble.gridY));
			var spawnedBubble = SpawnBubble(bubbleData, gridPosition);
			
			GameElementPhysicsSetupHelper.ConfigureForGrid(spawnedBubble);
			
			bubbleData.GridNodeData.physicsCullingInfo.initialYPos = gridPosition.y;
		}

		/// <summary>
		/// The angle is in degrees from straight up, and positive values turn left: 0 gives
		/// direction (0,1) and 90 gives (-1,0). A bubble already in the Falling state is set up as
		/// a drop; any other bubble is set up as a shot, where the predicted bounce count picks the
		/// collision detection mode.
		/// </summary>
		public void ShootBubble(BubbleData bubble, float angle, Vector3 startPosition)
		{
			var spawnedBubble = SpawnBubble(bubble, startPosition);
			spawnedBubble.gameObject.layer = LayerMask.NameToLayer(Layers.GRID);
			
			Vector2 shootingVector = new Vector2(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
			spawnedBubble.rigidbody2DHere.AddForce(SHOOTING_BUBBLE_POWER*shootingVector, ForceMode2D.Impulse);

			if (bubble.state == BubbleState.Falling)
			{
				GameElementPhysicsSetupHelper.ConfigureForDrop(spawnedBubble);
			}
			else
			{
				GameElementPhysicsSetupHelper.ConfigureForShot(spawnedBubble, bubble.predictedBouncesCounter);
			}
		}

		/// <summary>
		/// Re-applies the physics setup that matches the bubble's current state. States other than
		/// Falling and Grid leave the configuration as it is.
		/// </summary>
		public void UpdateBubblePhysicsConfiguration(BubbleData bubble)
		{
			var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubble);
			
			if (bubble.state == BubbleState.Falling)
			{
				GameElementPhysicsSetupHelper.ConfigureForDrop(bubbleBehaviour);
			}
			else if (bubble.state == BubbleState.Grid)
			{
				GameElementPhysicsSetupHelper.ConfigureForGrid(bubbleBehaviour);
			}
		}
		
		/// <summary>
		/// Moves the colliding bubble one bubble width from the target, into a free hex slot beside
		/// the target's neighbour that is nearest to it. Only the transform position changes;
		/// velocity and physics configuration are left to the caller.
		/// </summary>
		public void SnapBubble(BubbleData collidingBubble, BubbleData targetBubble)
		{
			BubbleBehaviour collidingBubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(collidingBubble);
			BubbleBehaviour targetBubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(targetBubble);
			
			Transform closestTargetNeighbor = FindClosestTargetNeighbor(collidingBubbleBehaviour, targetBubbleBehaviour);
			List<Vector3> potentialSnapPositions = FindPotentialSnapPositions(closestTargetNeighbor, targetBubbleBehaviour, collidingBubbleBehaviour);
			Vector3 snapPosition = FindSnapPosition(potentialSnapPositions, targetBubbleBehaviour, collidingBubbleBehaviour);

			var colliderTransform = collidingBubbleBehaviour.transform;
			colliderTransform.position = snapPosition;
		}
		
		/// <summary>
		/// Removes in list order, so if a still-connected bubble throws, the bubbles before it are
		/// already gone.
		/// </summary>
		public void RemoveBubbles(List<BubbleData> bubbles)
		{
			for (int idx = 0; idx < bubbles.Count; idx++)
			{
				BubbleData bubbleData = bubbles[idx];
				RemoveBubble(bubbleData);
			}
		}

		public void RemoveBubble(BubbleData bubble)
		{
			// Callers must disconnect the node from its neighbours first. A node that is still
			// linked stops the removal before anything is detached.
			if (bubble.GridNodeData.IsConnectedToOtherNodes)
			{
				throw new UnityException("Should not remove grid element that still has adjacent nodes applied.");
			}
			
			DetachDataBehaviour<GridNodeData, GridNodeBehaviour>(bubble.GridNodeData);
			BubbleBehaviour bubbleBehaviour = DetachDataBehaviour<BubbleData, BubbleBehaviour>(bubble);
			
			//Detach the particle System if the bubble to remove was in fire
			Transform bubbleFireParticleSystemTransform = bubbleFireParticleSystem.transform;
			// Without this the shared fire system would go back into the pool with this bubble. It
			// is moved back under the engine and stopped, and the shine system is hidden and moved
			// with it, because AttachFireToBubble parents both together.
			if (bubbleFireParticleSystemTransform.parent == bubbleBehaviour.transform)
			{
				bubbleFireParticleSystemTransform.SetParent(transform, false);
				bubbleFireParticleSystem.Stop(true);

				var bubbleShineTransform = bubbleShineParticleSystem.transform;
				bubbleShineParticleSystem.gameObject.SetActive(false);
				bubbleShineTransform.SetParent(transform, false);
				bubbleShineParticleSystem.Stop(true);
			}

			// The body is made non-kinematic before the behaviour returns to the pool, so a reused
			// behaviour starts from that setting.
			GameElementPhysicsSetupHelper.ConfigureForDespawn(bubbleBehaviour);
			bubblesPool.Despawn(bubbleBehaviour);
		}
		
		public void DropBubbles(List<BubbleData> droppingBubbles)
		{
			foreach (BubbleData bubble in droppingBubbles)
			{
				DropBubble(bubble);
			}
		}

		public void DropBubble(BubbleData droppingBubble)
		{
			BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(droppingBubble);
			
			GameElementPhysicsSetupHelper.ConfigureForDrop(bubbleBehaviour);
			// Random.insideUnitCircle has length at most 1, so each dropped bubble gets a push of
			// up to 20 in any direction plus a random spin, which scatters the falling cluster.
			bubbleBehaviour.rigidbody2DHere.AddForce(Random.insideUnitCircle * DROP_BUBBLE_RANDOM_FORCE_POWER, ForceMode2D.Impulse);
			bubbleBehaviour.rigidbody2DHere.AddTorque(Random.Range (-DROP_BUBBLE_RANDOM_TORQUE, DROP_BUBBLE_RANDOM_TORQUE), ForceMode2D.Impulse);
		}

		public Vector2 GetBubblePosition(BubbleData bubble)
		{
			// Returns only the transform's x and y; the Vector3-to-Vector2 conversion drops z.
			return GetBehaviourFromData<BubbleBehaviour>(bubble).transform.position;
		}

		public Quaternion GetBubbleRotation(BubbleData bubble)
		{
			return GetBehaviourFromData<BubbleBehaviour>(bubble).transform.rotation;
		}
		
		public Vector2 GetBubbleVelocity(BubbleData bubble)
		{
			return GetBehaviourFromData<BubbleBehaviour>(bubble).rigidbody2DHere.velocity;
		}

		public void MakeBubbleCollisionDiscrete(BubbleData bubble)
		{
			GameElementPhysicsSetupHelper.ConfigureAsDiscrete(GetBehaviourFromData<BubbleBehaviour>(bubble));
		}

		/// <summary>
		/// Probes the spot one bubble diameter away in the given direction, where an adjacent
		/// bubble's centre would be. The probe radius is 95% of the bubble radius, so bubbles that
		/// only touch that spot are not counted. Colliders whose tag allows bubble connection are
		/// ignored, and so is the bubble itself. With a radius of 0.5, the probe is centred 1.0
		/// away and has radius 0.475. No blocking hit means free space.
		/// </summary>
		public bool CheckFreeSpace(BubbleData bubble, PowerUpSpawningDirection direction)
		{
			bool isFreeSpace = true;
			BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubble);
			float bubbleRadius = bubbleBehaviour.GetCollisionRadius();
			float testOverlapSphereRadius = bubbleRadius * 0.95f;
			
			var directionInAngles = direction.ToAngle();
			Vector3 positionOffset = (Quaternion.Euler( 0, 0, directionInAngles )*(Vector3.right*bubbleRadius*2));
			var bubblePosition = bubbleBehaviour.transform.position + positionOffset;
			Collider2D[] hitColliders = Physics2D.OverlapCircleAll(bubblePosition, testOverlapSphereRadius);
         
			foreach (Collider2D hitCollider in hitColliders)
			{
				if (!TagsHelper.AllowsBubbleConnection(hitCollider.tag) && hitCollider.gameObject != bubbleBehaviour.gameObject)
				{
					isFreeSpace = false;
					break;
				}
			}

			return isFreeSpace;
		}

		public void MakeBubbleFallThrough(BubbleData bubbleData)
		{
			BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubbleData);
			GameElementPhysicsSetupHelper.ConfigureAsFallThrough(bubbleBehaviour);
		}

		public void ApplyForceToBubble(BubbleData bubbleData, Vector2 force)
		{
			BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubbleData);
			bubbleBehaviour.rigidbody2DHere.AddForce(force, ForceMode2D.Impulse);
		}

		public void AttachFireToBubble(BubbleData bubble)
		{
			BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubble);
			// Only one fire system exists, so attaching it to a new bubble takes it off the
			// previous one. SetParent with false keeps its local offset, which places it at the
			// same spot relative to each bubble.
			bubbleFireParticleSystem.transform.SetParent(bubbleBehaviour.transform, false);
			bubbleFireParticleSystem.Play(true);
			
			Transform bubbleShineTransform = bubbleShineParticleSystem.transform;
			bubbleShineParticleSystem.gameObject.SetActive(true);
			bubbleShineTransform.SetParent(bubbleBehaviour.transform, false);
			bubbleShineParticleSystem.Play(true);
		}
		
		/// <summary>
		/// The behaviours call these methods on contact. Only their data is passed on, so signal
		/// listeners never deal with behaviours.
		/// </summary>
		public void BubbleBubblePreCollisionStarted(BubbleBehaviour bubble, BubbleBehaviour otherBubble)
		{
			BubbleBubblePreCollidesSignal.Dispatch(bubble.data, otherBubble.data);
		}
		
		public void BubbleBubbleCollisionStarted(BubbleBehaviour bubble, BubbleBehaviour otherBubble)
		{ 
			BubbleBubbleCollidesSignal.Dispatch(bubble.data, otherBubble.data);
		}
		
		public void BubbleLiftingBalloonCollisionStarted(BubbleData bubble, LiftingBalloonData balloon)
		{
			BubbleLiftingBalloonCollisionSignal.Dispatch(bubble, balloon);
		}
		
		public void BubbleObstacleCollisionStarted(BubbleBehaviour bubble, ShotBubbleObstacleType collisionType)
		{
			BubbleObstacleCollidesSignal.Dispatch(bubble.data, collisionType);
		}
		
		
		private BubbleBehaviour SpawnBubble(BubbleData bubbleData, Vector2 position)
		{
			// The pooled behaviour is parented under the engine and given a back reference, so its
			// collision callbacks reach this engine.
			BubbleBehaviour bubbleBehaviour = bubblesPool.Spawn(this.transform);
			GridNodeBehaviour gridNodeBehaviour = bubbleBehaviour.gridNodeBehaviour;
			bubbleBehaviour.SetupAppearance(bubbleData.color);
			bubbleBehaviour.transform.position = position;
			bubbleBehaviour.bubblesEngine = this;
			
			// Both attachments are needed: bubble lookups use the first, and snapping finds
			// neighbour positions through the grid node behaviours.
			AttachBehaviourToData<BubbleBehaviour, BubbleData>(bubbleData, bubbleBehaviour);
			AttachBehaviourToData<GridNodeBehaviour, GridNodeData>(bubbleData.GridNodeData, gridNodeBehaviour);

			return bubbleBehaviour;
		}

		private Transform FindClosestTargetNeighbor(BubbleBehaviour collidingBubble, BubbleBehaviour targetBubbleBehaviour)
		{
			// Compares plain distances from each of the target's adjacent nodes to the colliding
			// bubble. A target with no adjacent nodes yields null, which later leaves the
			// candidate list empty.
			Transform closestTargetNeighbor = null;
			float closestSquareDistance = float.MaxValue;
			
			foreach (GridNodeData adjacentNodeData in targetBubbleBehaviour.data.GridNodeData.adjacentNodes)
			{
				GridNodeBehaviour neighborBehaviour = GetBehaviourFromData<GridNodeBehaviour>(adjacentNodeData);

				float squareDistance = Vector3.Distance(neighborBehaviour.transform.position, collidingBubble.transform.position);
				if (squareDistance < closestSquareDistance)
				{
					closestSquareDistance = squareDistance;
					closestTargetNeighbor = neighborBehaviour.transform;
				}
			}
			return closestTargetNeighbor;
		}
		
		private List<Vector3> FindPotentialSnapPositions(Transform closestTargetNeighbor,BubbleBehaviour targetBubble, BubbleBehaviour collidingBubble)
		{
			List<Vector3> potentialSnapPositions = new List<Vector3>();
			if (closestTargetNeighbor != null)
			{
				float bubbleRadius = targetBubble.GetCollisionRadius();
				float testOverlapSphereRadius = bubbleRadius * 0.95f;
				
				// The vector from the target to its nearest neighbour is one slot spacing long.
				// Rotating it by 60, 120, 180, 240 and 300 degrees reaches the other five slots
				// around the target. i = 0 is skipped because it points at the occupied neighbour
				// itself.
				Vector3 attachingDirection = closestTargetNeighbor.position - targetBubble.transform.position;
				for (int i = 1; i <= 5; i++)
				{
					//There are 6 possible new directions from the targetCenter where you could add a bubble, so we go around the sample circle 60 degrees for each direction
					Vector3 testVectorSnapLocation = Quaternion.Euler( 0, 0, i * 60 ) * attachingDirection;
					Vector3 testBubbleCenterLocation = targetBubble.transform.position + testVectorSnapLocation;
					
					// Slots more than one diameter from the colliding bubble are too far from
					// where it actually hit, so they are skipped.
					float minAllowedDistance = 2f * bubbleRadius;
					if (Vector3.Distance(testBubbleCenterLocation, collidingBubble.transform.position) > minAllowedDistance)
					{
						continue;
					}
					
					//Now we perform an overlap sphere test from that desired location, in order to see if the test is invalid because a none bubble object is in the way
					bool isValid = true;
					Collider2D[] hitColliders = Physics2D.OverlapCircleAll(testBubbleCenterLocation, testOverlapSphereRadius);
					foreach (Collider2D hitCollider in hitColliders)
					{
						// Both bubbles taking part are left out of the test, since the colliding
						// one usually overlaps the slot it is about to take.
						if (!TagsHelper.AllowsBubbleConnection(hitCollider.tag) && hitCollider.gameObject != targetBubble.gameObject && hitCollider.gameObject != collidingBubble.gameObject)
						{
							isValid = false;
							break;
						}
					}
					//If it wasn't invalid we finally store it
					if (isValid)
					{
						potentialSnapPositions.Add(testBubbleCenterLocation);
					}
				}
			}

			return potentialSnapPositions;
		}

		private Vector3 FindSnapPosition(List<Vector3> potentialSnapPositions, BubbleBehaviour targetBubble, BubbleBehaviour collidingBubble)
		{
			Vector3 desiredSnapPosition;
			
			// Picks the candidate closest to the colliding bubble; on a tie the earlier candidate
			// is kept.
			if (potentialSnapPositions.Count > 0)
			{
				Vector3 nearestPotentialSnapLocation = new Vector3();
				float nearestSqrDistance = float.MaxValue;
				
				foreach (Vector3 snapPosition in potentialSnapPositions)
				{
					float squareDistance = Vector3.Distance(snapPosition, collidingBubble.transform.position);
					if (squareDistance < nearestSqrDistance)
					{
						nearestSqrDistance = squareDistance;
						nearestPotentialSnapLocation = snapPosition;
					}
				}
				desiredSnapPosition = nearestPotentialSnapLocation;
			}
			else
			{
				//if we somehow didn't obtain any possible snap location it means the grid is as stuffed and closer to the border as it could be, so we simply snap at the farthest we can respect to the grid's point of view: the opposite direction the colliding ball came from
				Vector3 direction = collidingBubble.transform.position - targetBubble.transform.position;
				direction.Normalize();
				float minAllowedDistance = 2f * targetBubble.GetCollisionRadius();
				desiredSnapPosition = targetBubble.transform.position + minAllowedDistance * direction;
			}
			
			return desiredSnapPosition;
		}
	}
}
