/*
 * Drops and explodes grid nodes and cascades the results. An explosion collects resources and
 * plays effects per node, then scores, activates power-ups, removes the nodes and asks for
 * unanchored nodes to drop. A drop marks nodes as dropped, detaches them, makes their bubbles fall
 * and then asks for unanchored nodes again, so drops chain until nothing is left floating. A
 * connected group of nodes stays only while one of its bubbles has a hinge or a pigeon house. Each
 * command brackets its work with Begin and End state-change calls, so the nested commands cause
 * only one gameplay state rebuild, at the outermost End.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class DropGridNodesCommand : UpdateGridNodesCommand
	{
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		[Inject]
		public GameplayStateModel _gameplayStateModel { private get; set; }

		[Inject]
		public IBubblesEngine _bubblesEngine { protected get; set; }

		[Inject]
		public IIronBubbleEngine _ironBubbleEngine { private get; set; }

		[Inject]
		public ITurbineEngine _turbineEngine { private get; set; }

		public void Execute(List<GridNodeData> gridNodes)
		{
			// An empty list leaves the lock count and the state untouched.
			if (gridNodes.Count > 0)
			{
				_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

				DisconnectNodes(gridNodes);

				_gameplayNoAllocCommands.UpdateScoreCommand.Execute(gridNodes, ScoreEarningReason.Drop, GridNodesExplosionReason.FallingBubbleExpired);
				_gameplayNoAllocCommands.DestroyConnectedLiftingBalloonsCommand.Execute(gridNodes);
				_gameplayNoAllocCommands.CollectObjectiveCollectiblesCommand.Execute(gridNodes);
				_gameplayNoAllocCommands.ActivatePowerUpsCommand.Execute(gridNodes, Vector2.zero);
				// The nodes were marked dropped above, so this recursive check skips them, and the
				// cascade ends once no new floating group is found.
				_gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute();

				// Marks the snapshot for a rebuild, which happens at the matching End once no
				// outer change is still open.
				_gameplayStateModel.isDirty = true;

				_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
			}
		}

		private void DisconnectNodes(List<GridNodeData> droppingNodes)
		{
			foreach (GridNodeData nodeData in droppingNodes)
			{
				// Set before anything else so that later connectivity scans treat the node as
				// already gone.
				nodeData.isDropped = true;
				DisconnectGridNode(nodeData);

				if (nodeData.BubbleData != null)
				{
					BubbleDataHelper.MakeFalling(nodeData.BubbleData);
					_bubblesEngine.DropBubble(nodeData.BubbleData);

					// Turbines attached to the falling bubble are reported in the same step.
					_turbineEngine.OnTurbineFall(nodeData.BubbleData.turbines);
				}
				else if (nodeData.IronBubbleData != null)
				{
					_ironBubbleEngine.DropIronBubble(nodeData.IronBubbleData);
				}
			}
		}
	}

	public class DropUnhingedGridNodesCommand : BaseNoAllocCommand
	{
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		[Inject]
		public LevelModel _levelModel { private get; set; }

		[Inject]
		public GridNodeHashSetPool _gridNodeHashSetPool { private get; set; }

		public void Execute()
		{
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			// Runs before the flood fill so that a hinge whose bubble has lost all its neighbours
			// no longer anchors its group.
			RemoveSolitaryHinges();

			// A copy of all grid nodes; entries are removed as they are classified, so the level's
			// list itself stays unchanged.
			HashSet<GridNodeData> potentiallyFloatingNodes = new HashSet<GridNodeData>(_levelModel.gridNodeList);
			List<GridNodeData> floatingNodes = FindGridNodesToDrop(potentiallyFloatingNodes);

			if (floatingNodes.Count > 0)
			{
				_gameplayNoAllocCommands.DropGridNodesCommand.Execute(floatingNodes);
			}

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}

		private void RemoveSolitaryHinges()
		{
			List<HingeData> solitaryHinges = new List<HingeData>(_levelModel.hingeDataList.Count);
			foreach (HingeData hingeData in _levelModel.hingeDataList)
			{
				if (!hingeData.connectedBubble.GridNodeData.IsConnectedToOtherNodes)
				{
					solitaryHinges.Add(hingeData);
				}
			}

			if (solitaryHinges.Count > 0)
			{
				_gameplayNoAllocCommands.DestroyHingesCommand.Execute(solitaryHinges);
			}
		}

		private List<GridNodeData> FindGridNodesToDrop(HashSet<GridNodeData> gridNodesToDropPotentially)
		{
			ConnectivityFloodFill fillOperation = new ConnectivityFloodFill();
			// One pooled set is reused for every group, cleared after each one and returned to the
			// pool at the end.
			HashSet<GridNodeData> filledGridNodes = _gridNodeHashSetPool.Spawn();

			List<GridNodeData> gridNodesToDropInFinalList = new List<GridNodeData>(gridNodesToDropPotentially.Count);

			while (gridNodesToDropPotentially.Count > 0)
			{
				GridNodeData gridNode = gridNodesToDropPotentially.GetElement();

				// Nodes already dropped and nodes holding a shot bubble are discarded without
				// starting a fill.
				bool isAShotBubble = (gridNode.isDropped || (gridNode.BubbleData != null && gridNode.BubbleData.state == BubbleState.Shot));

				if (isAShotBubble)
				{
					gridNodesToDropPotentially.Remove(gridNode);
				}
				else
				{
					bool shouldNotDrop = false;

					fillOperation.FillFrom(gridNode, filledGridNodes);

					foreach (GridNodeData filledGridNode in filledGridNodes)
					{
						BubbleData bubbleData = filledGridNode.BubbleData;
						if (bubbleData != null)
						{
							if (bubbleData.hinge != null || bubbleData.pigeonHouse != null)
							{
								// A single hinge or pigeon house anywhere in the filled group
								// keeps the whole group in place.
								shouldNotDrop = true;
							}
						}
					}

					// remove from the items to process all the filled grid nodes
					foreach (GridNodeData filledGridNode in filledGridNodes)
					{
						if (!shouldNotDrop)
						{
							// For example, a filled group of three plain bubbles with no anchor
							// adds all three nodes; had one of them a hinge, none would be added,
							// but all three would still leave the pending set.
							gridNodesToDropInFinalList.Add(filledGridNode);
						}

						gridNodesToDropPotentially.Remove(filledGridNode);
					}

					filledGridNodes.Clear();
				}
			}

			_gridNodeHashSetPool.Despawn(filledGridNodes);
			return gridNodesToDropInFinalList;
		}
	}

	public class ExplodeGridNodesCommand : BaseNoAllocCommand
	{
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		[Inject]
		public ICameraShakeEngine _cameraShakeEngine { private get; set; }

		[Inject]
		public BubbleColorModel _bubbleColorModel { private get; set; }

		[Inject]
		public GatheredResourcesModel _gatheredResourcesModel { private get; set; }

		public void Execute(ExplodeGridNodesEffectData effectData)
		{
			for (int i = 0; i < effectData.gridNodes.Count; i++)
			{
				GridNodeData nodeData = effectData.gridNodes[i];
				if (nodeData.BubbleData != null)
				{
					BubbleData bubbleData = nodeData.BubbleData;
					// Resources are counted per bubble before the nodes are removed; iron bubbles
					// add nothing.
					ColorGroup colorGroup = _bubbleColorModel.ColorGroupFromColor(bubbleData.color);
					_gatheredResourcesModel.CollectBubble(colorGroup);

					_gameplayNoAllocCommands.PlayDelayedExplosionAndSpawnShardsCommand.Execute(bubbleData, effectData);
				}
				else if (nodeData.IronBubbleData != null)
				{
					_gameplayNoAllocCommands.PlayIronBubbleExplosionCommand.Execute(nodeData.IronBubbleData);
				}
			}

			// The UI update runs before the state-change bracket opens.
			_gameplayNoAllocCommands.UpdateGatheredResourcesCommand.Execute();

			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			_gameplayNoAllocCommands.UpdateScoreCommand.Execute(effectData.gridNodes, ScoreEarningReason.Explosion, effectData.explosionReason);
			_gameplayNoAllocCommands.ActivatePowerUpsCommand.Execute(effectData.gridNodes, Vector2.zero);

			// The sound and the removal are skipped for an empty list, while the drop check and
			// the combo still run.
			if (effectData.gridNodes.Count > 0)
			{
				_gameplayNoAllocCommands.PlayGridNodesExplosionSound.Execute(effectData);
				_gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(effectData.gridNodes);
			}

			_gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute();

			_gameplayNoAllocCommands.IncrementScoreComboCommand.Execute(effectData.gridNodes, effectData.explosionReason);

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();

			// Runs after the state bracket closes and scales with the number of exploded nodes.
			_cameraShakeEngine.ShakeWithGridNodesExploded(effectData.gridNodes.Count);
		}
	}
}
