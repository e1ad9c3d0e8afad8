/*
 * Creates, updates and destroys magnet objects from their data, and keeps the list of active
 * magnets it provides to other code. CreateMagnet picks a prefab by strength, attaches and
 * positions it, then calls UpdateMagnet to sync it. UpdateMagnet sets the visuals from the data's
 * state and adds or removes the magnet from the active list. DestroyMagnet removes the magnet from
 * the list at once, then fades it out before detaching and destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class IronMagnetEngine : BaseEngine, IIronMagnetEngine, IActiveMagnetsProvider
    {
        public IronMagnetBehaviour lightIronMagnetPrefab;
        public IronMagnetBehaviour mediumIronMagnetPrefab;
        public IronMagnetBehaviour heavyIronMagnetPrefab;

        /// <summary>
        /// The Contains check in UpdateMagnet keeps each magnet in this list at most once. The list
        /// is returned directly, not copied.
        /// </summary>
        readonly List<IronMagnetBehaviour> _activeMagnets = new List<IronMagnetBehaviour>();

        public List<IronMagnetBehaviour> ActiveMagnets
        {
            get
            {
                return _activeMagnets;
            }
        }

        public void CreateMagnet(IronMagnetData data, Vector2 position)
        {
            var ironMagnetBehaviour = GameObject.Instantiate(GetPrefabForStrength(data.strength));
            var magnetBehaviour = ironMagnetBehaviour.GetComponent<IronMagnetBehaviour>();
            AttachBehaviourToData(data, magnetBehaviour);
            magnetBehaviour.transform.SetParent(transform);
            // The position is local, relative to this engine's transform.
            magnetBehaviour.transform.localPosition = position;

            UpdateMagnet(data);
        }

        public void DestroyMagnet(IronMagnetData data)
        {
            StartCoroutine(DestroyMagnetRoutine(data));
        }

        public void UpdateMagnet(IronMagnetData data)
        {
            // Both On and AlwaysOn count as active; only Off removes the magnet from the list.
            var active = data.state != IronMagnetState.Off;
            var magnetBehaviour = GetBehaviourFromData<IronMagnetBehaviour>(data);

            if(data.state == IronMagnetState.AlwaysOn)
            {
                // AlwaysOn hides the shutters first; SetActive(true) below still runs its open
                // animation on the hidden renderers.
                magnetBehaviour.SetAlwaysOn();
            }

            magnetBehaviour.SetActive(active);

            if (active)
            {
                if (!_activeMagnets.Contains(magnetBehaviour))
                {
                    _activeMagnets.Add(magnetBehaviour);
                }
            }
            else
            {
                _activeMagnets.Remove(magnetBehaviour);
            }
        }

        public float GetMagnetY(IronMagnetData data)
        {
            var magnetBehaviour = GetBehaviourFromData<IronMagnetBehaviour>(data);
            return magnetBehaviour.transform.position.y;
        }

        IronMagnetBehaviour GetPrefabForStrength(IronMagnetStrength strength)
        {
            switch (strength)
            {
                case IronMagnetStrength.Light:
                    return lightIronMagnetPrefab;
                case IronMagnetStrength.Medium:
                    return mediumIronMagnetPrefab;
                case IronMagnetStrength.Heavy:
                    return heavyIronMagnetPrefab;
            }

            // Any strength not matched above falls back to the light prefab.
            return lightIronMagnetPrefab;
        }

        IEnumerator DestroyMagnetRoutine(IronMagnetData data)
        {
            var magnetBehaviour = GetBehaviourFromData<IronMagnetBehaviour>(data);
            // Removing from the list and disabling the scroll collider before the fade means the
            // magnet stops acting during the 0.3 s fade-out.
            _activeMagnets.Remove(magnetBehaviour);
            magnetBehaviour.levelScrollCollider.enabled = false;

            yield return magnetBehaviour.FadeOut();

            // Detach happens only after the fade, because FadeOut needs the behaviour alive.
            DetachDataBehaviour<IronMagnetData, IronMagnetBehaviour>(data).DestroyGameObject();
        }
    }
}
