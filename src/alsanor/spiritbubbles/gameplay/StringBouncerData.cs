/*
 * Pin node of the string bouncer graph. connections holds the edges touching this pin, and
 * adjacentBouncers holds the pins at their other ends. BouncerController destroys the pin once
 * that set becomes empty.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class StringBouncerData : BehaviourData<StringBouncerBehaviour>
    {
        public List<StringBouncerConnectionData> connections = new List<StringBouncerConnectionData>();
        public HashSet<StringBouncerData> adjacentBouncers = new HashSet<StringBouncerData>();
    }
}
