/*
 * Creates and tracks the scene objects for the mine-cart objective: waypoints from a prefab, each
 * linked to its data, and one cart placed on a starting waypoint. It owns the four signals that
 * waypoint and cart behaviours dispatch, so controllers only see data objects. Movement and visual
 * updates look up the waypoint behaviour from its data and forward the call to the cart or
 * waypoint.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class MineCartObjectiveEngine : BaseEngine, IMineCartObjectiveEngine
	{
		public GameObject waypointPrefab;
		public GameObject mineCartPrefab;
		
		/// <summary>
		/// Set by CreateMineCart and used by MoveMineCartToWaypoint, so the cart must be created
		/// before any move.
		/// </summary>
		private MineCartBehaviour _mineCart;

		public MineCartObjectiveEngine() 
		{
			WaypointHitByBubbleSignal = new Signal<MineCartWaypointData>();
			MineCartArrivedAtWaypointSignal = new Signal<MineCartWaypointData>();
			MineCartBlockedByGridNodeSignal = new Signal<GridNodeData>();
			MineCartEnteredLiftingBalloon = new Signal<LiftingBalloonData>();
		}
		
		public Signal<MineCartWaypointData> WaypointHitByBubbleSignal { get; private set; }
		public Signal<MineCartWaypointData> MineCartArrivedAtWaypointSignal { get; private set; }
		public Signal<GridNodeData> MineCartBlockedByGridNodeSignal { get; private set; }
		public Signal<LiftingBalloonData> MineCartEnteredLiftingBalloon { get; private set; }

		public void CreateWaypoints(List<CreateWaypointVO> waypoints)
		{
			foreach(var waypoint in waypoints)
			{
				GameObject waypointGO = (GameObject)GameObject.Instantiate(waypointPrefab);
				waypointGO.transform.SetParent(transform);
				waypoint.config.transform.ApplyTo(waypointGO.transform);
				
				MineCartWaypointBehaviour behaviour = waypointGO.GetComponent<MineCartWaypointBehaviour>();
				
				behaviour.engine = this;
				// Visuals come from the data's initial state, so a waypoint that starts as Next
				// shows green at once.
				behaviour.UpdateVisuals(waypoint.data.state);
				AttachBehaviourToData(waypoint.data, behaviour);
			}
		}
		
		public void CreateMineCart(MineCartWaypointData waypoint)
		{
			// With no starting waypoint, no cart is created.
			if (waypoint == null) return;
			
			MineCartWaypointBehaviour waypointBehaviour = GetBehaviourFromData<MineCartWaypointBehaviour>(waypoint);

			GameObject mineCartGO = (GameObject)GameObject.Instantiate(mineCartPrefab);
			mineCartGO.transform.SetParent(this.transform);
			// The cart takes the waypoint's world position, not its local one.
			mineCartGO.transform.position = waypointBehaviour.transform.position;
			
			_mineCart = mineCartGO.GetComponent<MineCartBehaviour>();
			_mineCart.engine = this;
		}
		
		public void DestroyWaypoint(MineCartWaypointData waypoint)
		{
			MineCartWaypointBehaviour behaviour = DetachDataBehaviour<MineCartWaypointData, MineCartWaypointBehaviour>(waypoint);
			
			behaviour.DestroyGameObject();
		}
		
		public void UpdateWaypointVisuals(MineCartWaypointData waypoint)
		{
			MineCartWaypointBehaviour waypointBehaviour = GetBehaviourFromData<MineCartWaypointBehaviour>(waypoint);
			waypointBehaviour.UpdateVisuals(waypoint.state);
		}

		public void MoveMineCartToWaypoint(MineCartWaypointData waypoint)
		{
			MineCartWaypointBehaviour waypointBehaviour = GetBehaviourFromData<MineCartWaypointBehaviour>(waypoint);
			_mineCart.MoveToWaypoint(waypointBehaviour);
		}
		
		public struct CreateWaypointVO
		{
			public config.MineCartWaypointConfig config;
			public MineCartWaypointData data;
		}
	}
}
