/*
 * A MonoBehaviour that lets code without its own MonoBehaviour start and stop coroutines on this
 * component. The routines it starts stop if its GameObject is deactivated or destroyed.
 */
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles
{
    public class CoroutineRunner : MonoBehaviour
    {
        public Coroutine StartRoutine(IEnumerator coroutine)
        {
            return StartRoutineInternal(coroutine);
        }

        /// <summary>
        /// Protected so subclasses can start routines through the same path as the public wrapper.
        /// </summary>
        protected Coroutine StartRoutineInternal(IEnumerator coroutine)
        {
            Coroutine result = StartCoroutine(coroutine);
            return result;
        }

        public void StopRoutine(Coroutine coroutine)
        {
            // Expects the Coroutine handle that StartRoutine returned.
            StopCoroutine(coroutine);
        }
    }
}
