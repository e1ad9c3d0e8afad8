/*
 * Keeps a cached snapshot of gameplay state and rebuilds it only after all nested state changes
 * have ended. Begin raises a lock count and End lowers it. When the count reaches zero or less and
 * the model is marked dirty, End clears and refills the model's lists from the level's grid nodes
 * and power-ups, then dispatches gameplayStateChangedSignal. Callers bracket their changes with
 * Begin and End and set isDirty in between.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
	public class BeginGameplayStateChangeCommand : BaseNoAllocCommand
	{
		[Inject]
		public GameplayStateModel _gameplayStateModel { private get; set; }

		public void Execute()
		{
			_gameplayStateModel.lockCount++;
		}
	}

	public class EndGameplayStateChangeCommand : BaseNoAllocCommand
	{
		[Inject]
		public GameplaySignals _gameplaySignals { private get; set; }

		[Inject]
		public GameplayStateModel _gameplayStateModel { private get; set; }

		[Inject]
		public LevelModel _levelModel { private get; set; }

		[Inject]
		public ILevelScrollEngine _levelScrollEngine { private get; set; }

		[Inject]
		public IBubblesEngine _bubblesEngine { private get; set; }

		public void Execute()
		{
			_gameplayStateModel.lockCount--;

			// With two nested Begin calls, the first End leaves the count at 1 and skips the
			// rebuild; the second brings it to 0 and rebuilds once.
			if (_gameplayStateModel.lockCount <= 0 && _gameplayStateModel.isDirty)
			{
				UpdateGameplayStateModel();
			}
		}

		private void UpdateGameplayStateModel()
		{
			_gameplayStateModel.isDirty = false;

			// Only activeShotBubble is reset here; lastShotBubble keeps its old value when no shot
			// bubble is found.
			_gameplayStateModel.activeShotBubble = null;

			_gameplayStateModel.fallingBubbles.Clear();
			_gameplayStateModel.onScreenBubbles.Clear();
			_gameplayStateModel.completelyOnScreenColors.Clear();
			_gameplayStateModel.completelyOnScreenBubbles.Clear();

			_gameplayStateModel.activePowerUps.Clear();

			float currentScreenTopY = _levelScrollEngine.GetCurrentScreenTopY();
			foreach (GridNodeData nodeData in _levelModel.gridNodeList)
			{
				BubbleData bubbleData = nodeData.BubbleData;
				if (bubbleData != null)
				{
					if (bubbleData.state == BubbleState.Shot)
					{
						_gameplayStateModel.lastShotBubble = bubbleData;
						// If several nodes hold a shot bubble, the last one in gridNodeList wins.
						_gameplayStateModel.activeShotBubble = bubbleData;
					}
					else if (bubbleData.state == BubbleState.Falling)
					{
						_gameplayStateModel.fallingBubbles.Add(bubbleData);
					}
					else if (bubbleData.state == BubbleState.Grid && bubbleData.GridNodeData.isOnScreen)
					{
						_gameplayStateModel.onScreenBubbles.Add(bubbleData);

						UnityEngine.Vector2 bubblePosition = _bubblesEngine.GetBubblePosition(bubbleData);
						// A bubble counts as completely on screen only when its position lies
						// below the current screen top.
						if (currentScreenTopY > bubblePosition.y)
						{
							_gameplayStateModel.completelyOnScreenBubbles.Add(bubbleData);
							_gameplayStateModel.completelyOnScreenColors.Add(bubbleData.color);
							bubbleData.isCompletelyOnScreen = true;
						}
					}
				}
			}

			foreach (PowerUpData powerUpData in _levelModel.powerUpDataList)
			{
				if (powerUpData.state == PowerUpState.Active)
				{
					_gameplayStateModel.activePowerUps.Add(powerUpData);
				}
			}

			_gameplaySignals.gameplayStateChangedSignal.Dispatch();
		}
	}

	public class GameplayStateModel
	{
		public List<BubbleData> fallingBubbles = new List<BubbleData>();
		public List<BubbleData> onScreenBubbles = new List<BubbleData>();
		public List<BubbleData> completelyOnScreenBubbles = new List<BubbleData>();
		public HashSet<BubbleColor> completelyOnScreenColors = new HashSet<BubbleColor>();

		public List<PowerUpData> activePowerUps = new List<PowerUpData>();

		public BubbleData activeShotBubble;
		public BubbleData lastShotBubble;
		public bool isDirty;
		public int lockCount;
	}
}
