/*
 * Spawns and removes the scene objects for the fire objective. Flammables and delimiters are
 * instantiated from prefabs under this engine's transform and placed by their config transforms.
 * They are then linked to their data objects, so later calls can find each behaviour from its
 * data. Flammable behaviours call back into FlammableHitByBubble, which dispatches the hit as data
 * on FlammableHitByBubbleSignal. Destroy methods detach the behaviour from its data before
 * removing the object.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireObjectiveEngine : BaseEngine, IFireObjectiveEngine
	{
		public GameObject flammablePrefab;
		public GameObject delimiterPrefab;
		public GameObject darkenSprite;

		public FireObjectiveEngine() 
		{
			FlammableHitByBubbleSignal = new Alsanor.Signals.Signal<FireObjectiveFlammableData, BubbleData>();
		}
		
		public Alsanor.Signals.Signal<FireObjectiveFlammableData, BubbleData> FlammableHitByBubbleSignal
		{
			get;
			private set;
		}
		
		public void CreateFlammables(List<CreateFlammableVO> flammables)
		{
			// Flammable creation turns the darken overlay on, and it stays active.
			if(!darkenSprite.gameObject.activeSelf)
			{
				darkenSprite.gameObject.SetActive(true);
			}
			
			foreach(CreateFlammableVO flammableVO in flammables)
			{
				GameObject flammableGO = (GameObject)GameObject.Instantiate(flammablePrefab);
				flammableGO.transform.SetParent(transform);
				flammableVO.config.transform.ApplyTo(flammableGO.transform);
				
				FireObjectiveFlammableBehaviour behaviour = flammableGO.GetComponent<FireObjectiveFlammableBehaviour>();
				behaviour.SetIsLit(flammableVO.config.isLit);
				// Lets the behaviour's trigger handler report bubble hits back to this engine.
				behaviour.engine = this;
				
				AttachBehaviourToData(flammableVO.data, behaviour);
			}
		}
		
		public void ChangeFlammableLitStatus(FireObjectiveFlammableData flammable, bool isLit)
		{
			FireObjectiveFlammableBehaviour behaviour = GetBehaviourFromData<FireObjectiveFlammableBehaviour>(flammable);
			behaviour.SetIsLit(isLit);
		}

		public float GetFlammableYPosition(FireObjectiveFlammableData fireObjectiveFlammableData)
		{
			return GetBehaviourFromData<FireObjectiveFlammableBehaviour>(fireObjectiveFlammableData).transform.localPosition.y;
		}
		
		public void DestroyFlammable(FireObjectiveFlammableData flammable)
		{
			// Detaching first breaks the data link while the behaviour plays its fade-out, which
			// can last several frames before the object is gone.
			FireObjectiveFlammableBehaviour behaviour = DetachDataBehaviour<FireObjectiveFlammableData, FireObjectiveFlammableBehaviour>(flammable);
			behaviour.PlayAnimationAndDestroy();
		}
		
		public void CreateDelimiters(List<CreateDelimiterVO> delimiters)
		{
			foreach(CreateDelimiterVO delimiterVO in delimiters)
			{
				GameObject delimiterGO = (GameObject)GameObject.Instantiate(delimiterPrefab);
				delimiterGO.transform.SetParent(transform);
				delimiterVO.config.transform.ApplyTo(delimiterGO.transform);
				
				FireObjectiveDelimiterBehaviour behaviour = delimiterGO.GetComponent<FireObjectiveDelimiterBehaviour>();
				// Every delimiter is created closed, and ChangeDelimiterOpenStatus switches it
				// later.
				behaviour.SetIsOpen(false);

				AttachBehaviourToData(delimiterVO.data, behaviour);
			}
		}
		
		public void ChangeDelimiterOpenStatus(FireObjectiveDelimiterData delimiter, bool isOpen)
		{
			FireObjectiveDelimiterBehaviour behaviour = GetBehaviourFromData<FireObjectiveDelimiterBehaviour>(delimiter);
			behaviour.SetIsOpen(isOpen);
		}
		
		public void DestroyDelimiter(FireObjectiveDelimiterData delimiter)
		{
			FireObjectiveDelimiterBehaviour behaviour = DetachDataBehaviour<FireObjectiveDelimiterData, FireObjectiveDelimiterBehaviour>(delimiter);
			
			behaviour.DestroyGameObject();
		}
		
		public void FlammableHitByBubble(FireObjectiveFlammableBehaviour torchBehaviour, BubbleBehaviour bubbleBehaviour)
		{
			// Converts behaviours to their data, so signal listeners deal only with data objects.
			FlammableHitByBubbleSignal.Dispatch(torchBehaviour.data, bubbleBehaviour.data);
		}
		
		/// <summary>
		/// Pairs a level config entry with the data object that the spawned behaviour is attached
		/// to.
		/// </summary>
		public struct CreateFlammableVO
		{
			public config.TorchConfig config;
			public FireObjectiveFlammableData data;
		}
		
		public struct CreateDelimiterVO
		{
			public config.TorchRoomDelimiterConfig config;
			public FireObjectiveDelimiterData data;
		}
	}
}
