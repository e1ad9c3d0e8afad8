/*
 * Exposes a grid group's nodes as power-up attractors only while the switch is on. A negative
 * gridGroupRef leaves no group. In that case, or while the switch is off, callers get an empty
 * read-only list. Otherwise they get the group's live view, which shrinks as nodes disconnect.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class PowerUpAttractorSwitchBlock : BaseLogicSwitchBlock
    {
        private GridGroupBlock _gridGroup;
        private bool _isActive;

        public void Setup(PowerUpAttractorSwitchConfig config, LogicLineDeserializer logicLineDeserializer,
            Dictionary<int, GridGroupBlock> createdGridGroups)
        {
            SetupSwitchBase(config, logicLineDeserializer);

            if (config.gridGroupRef >= 0)
            {
                _gridGroup = createdGridGroups[config.gridGroupRef];
            }
        }

        public ReadOnlyCollection<GridNodeData> GetAttractingGridNodes()
        {
            if (_gridGroup == null || !_isActive)
            {
                // A new empty list is allocated on each such call.
                return new List<GridNodeData>().AsReadOnly();
            }

            return _gridGroup.GridNodes;
        }

        protected override void HandleOnInternal()
        {
            _isActive = true;
        }

        protected override void HandleOffInternal()
        {
            _isActive = false;
        }
    }
}
