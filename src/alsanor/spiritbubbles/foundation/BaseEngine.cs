/*
 * Static helpers link a data object and its behaviour by setting each one's reference to the
 * other. They can also read the behaviour back from the data, or unlink both sides and return the
 * detached behaviour so the caller can reuse or destroy it.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation {
	public class BaseEngine : MonoBehaviour, IBaseEngine {

		protected static void AttachBehaviourToData<TBehaviour, TData>(TData data, TBehaviour behaviour)
			where TBehaviour : DataBehaviour<TData>
			where TData : IBehaviourData<TBehaviour>
		{
			data.Behaviour = behaviour;
			behaviour.data = data;
		}

		protected static TBehaviour GetBehaviourFromData<TBehaviour>(IBehaviourData<TBehaviour> data) where TBehaviour : MonoBehaviour {
			return data.Behaviour;
		}

        protected static TBehaviour DetachDataBehaviour<TData, TBehaviour>(TData data)
            where TData : class, IBehaviourData<TBehaviour>
            where TBehaviour : DataBehaviour<TData> {
            TBehaviour behaviour = GetBehaviourFromData(data);
            behaviour.data = null;
            data.Behaviour = null;
            return behaviour;
        }
    }
}
