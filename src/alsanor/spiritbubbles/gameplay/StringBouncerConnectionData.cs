/*
 * Edge of the string bouncer graph, naming the two pins it joins. BouncerController removes it
 * from both pins' connection lists.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class StringBouncerConnectionData : BehaviourData<StringBouncerConnectionBehaviour>
    {
        public StringBouncerData node1;
        public StringBouncerData node2;
    }
}
