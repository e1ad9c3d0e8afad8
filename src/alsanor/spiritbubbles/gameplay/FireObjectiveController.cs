/*
 * Routes fire-objective events to gameplay actions. A bubble hitting a flammable runs
 * FlammableHitByBubbleCommand, and flammables or delimiters reaching the level bottom are
 * destroyed through the fire engine. Listeners added in OnPostConstruct are removed one for one in
 * OnDeconstruct, so a new handler needs a line in both.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireObjectiveController : BaseCommandController
	{
		[Inject] public IFireObjectiveEngine _fireObjectiveEngine {private get; set;}
		[Inject] public ILevelBottomSensorEngine _levelBottomSensorEngine {private get; set;}

		protected override void OnPostConstruct()
		{
			_fireObjectiveEngine.FlammableHitByBubbleSignal.AddListener(HandleFlammableHitByBubble);
			_levelBottomSensorEngine.FlammableTriggerSignal.AddListener(HandleFlammableReachedLevelBottom);
			_levelBottomSensorEngine.DelimiterTriggerSignal.AddListener(HandleDelimiterReachedLevelBottom);
		}

		protected override void OnDeconstruct()
		{
			_fireObjectiveEngine.FlammableHitByBubbleSignal.RemoveListener(HandleFlammableHitByBubble);
			_levelBottomSensorEngine.FlammableTriggerSignal.RemoveListener(HandleFlammableReachedLevelBottom);
			_levelBottomSensorEngine.DelimiterTriggerSignal.RemoveListener(HandleDelimiterReachedLevelBottom);
		}

		private void HandleFlammableHitByBubble(FireObjectiveFlammableData flammable, BubbleData bubble)
		{
			GetCommand<FlammableHitByBubbleCommand>().Execute(flammable, bubble);
		}

		private void HandleFlammableReachedLevelBottom(FireObjectiveFlammableData flammable)
		{
			// The data is flagged destroyed before the engine detaches and animates away its
			// behaviour.
			flammable.isDestroyed = true;
			
			_fireObjectiveEngine.DestroyFlammable(flammable);
		}

		private void HandleDelimiterReachedLevelBottom(FireObjectiveDelimiterData delimiter)
		{
			_fireObjectiveEngine.DestroyDelimiter(delimiter);
		}
	}
}
