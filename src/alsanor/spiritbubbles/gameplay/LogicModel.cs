/*
 * Holds the logic blocks and lines built for the current level, grouped by kind, so commands such
 * as disabling all lines or firing triggers can reach them.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class LogicModel
    {
        public List<GridGroupBlock> gridGroups = new List<GridGroupBlock>();
        public List<LogicNodeBlock> logicNodes = new List<LogicNodeBlock>();
        public List<CannonRuleOverwriteSwitchBlock> cannonRuleOverwriteSwitches = new List<CannonRuleOverwriteSwitchBlock>();
        public List<LogicTriggerBlock> triggers = new List<LogicTriggerBlock>();
        public List<LogicLine> logicLines = new List<LogicLine>();
        public List<PowerUpAttractorSwitchBlock> powerUpAttractorSwitches = new List<PowerUpAttractorSwitchBlock>();
        public List<LitFireLogicBlock> litFireLogics = new List<LitFireLogicBlock>();
    }
}
