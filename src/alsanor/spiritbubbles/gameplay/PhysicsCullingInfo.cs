/*
 * Pairs an initial Y position with a LinkedListNode, which LinkedList<T>.Remove(node) unlinks
 * without searching.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;

    public struct PhysicsCullingInfo<T>
    {
        public float initialYPos;
        public LinkedListNode<T> cullingListNode;
    }
}
