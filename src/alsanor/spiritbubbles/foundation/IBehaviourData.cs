/*
 * Ties data to a MonoBehaviour of type T through a read-write Behaviour property.
 */
namespace alsanor.spiritbubbles.foundation
{
    using UnityEngine;

    public interface IBehaviourData<T> where T : MonoBehaviour
    {
        T Behaviour { get; set; }
    }
}
