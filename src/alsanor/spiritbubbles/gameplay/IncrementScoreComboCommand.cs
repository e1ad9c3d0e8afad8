/*
 * Raises the score combo when a non-empty set of nodes explodes for a qualifying reason, and sends
 * the resulting multiplier to the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class IncrementScoreComboCommand : BaseNoAllocCommand
    {
        [Inject]
        public ScoreModel _scoreModel { private get; set; }

        [Inject]
        public GameplayUISignals _gameplayUISignals { private get; set; }

        public void Execute(List<GridNodeData> explodedGridNodes, GridNodesExplosionReason explosionReason)
        {
            if (explodedGridNodes.Count > 0
                && GridNodesExplosionReasonHelper.IsValidReasonForIncrement(explosionReason))
            {
                int oldComboIndex = _scoreModel.ComboIndex;
                int newComboIndex = _scoreModel.IncrementCombo();

                // IncrementCombo stops at the last multiplier. Once the combo is capped, the index
                // stays the same and no repeated UI update is sent.
                if (newComboIndex != oldComboIndex)
                {
                    _gameplayUISignals.toUI.updateScoreCombo.Dispatch(_scoreModel.CurrentComboMultiplier);
                }
            }
        }
    }
}
