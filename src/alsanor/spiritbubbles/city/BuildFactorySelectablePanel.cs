/*
 * Shows buildable icons when the factory is ready to build and blueprint icons otherwise, keeping
 * one group active at a time.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
    public class BuildFactorySelectablePanel: MonoBehaviour
    {
        public GameObject blueprintIcons;
        public GameObject buildableIcons;

        public void Configure(bool isBuildable)
        {
            buildableIcons.SetActive(isBuildable);
            blueprintIcons.SetActive(!isBuildable);
        }
    }
}
