/*
 * Fires a logic sender once all referenced flammables are lit. Setup resolves the sender and the
 * torch refs, and CheckForTrigger tests the lit state on each call.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class LitFireLogicBlock
    {
        private readonly List<FireObjectiveFlammableData> _flammables = new List<FireObjectiveFlammableData>();
        private LogicSender _sender;

        public void Setup(LitFireLogicConfig litFireLogicConfig, LogicLineDeserializer logicLineDeserializer,
            Dictionary<int, FireObjectiveFlammableData> createdObjectiveFlammable)
        {
            _sender = logicLineDeserializer.ResolveSenderLines(litFireLogicConfig.senderRef);
            
            foreach (int torchRef in litFireLogicConfig.torchRefs)
            {
                _flammables.Add(createdObjectiveFlammable[torchRef]);
            }
        }

        public void CheckForTrigger()
        {
            // Fires again on each check while all stay lit. With no torch refs, TrueForAll is
            // true, so the first check fires.
            if (_flammables.TrueForAll(f => f.isLit))
            {
                _sender.Trigger();
            }
        }
    }
}
