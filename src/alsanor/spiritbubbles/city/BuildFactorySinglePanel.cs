/*
 * Shows a single-output factory: its building sprite when buildable, otherwise its blueprint
 * sprite, plus an element for the resource it produces.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
    public class BuildFactorySinglePanel : MonoBehaviour
    {
        public Image factoryIcon;
        public ResourceListElement producedResourceElement;

        public void Configure(bool isBuildable, FactoryDescriptionConfigEntry factoryDescription, ResourceDescriptionConfigEntry resourceDescription)
        {
            factoryIcon.sprite = isBuildable ? factoryDescription.buildingSprite : factoryDescription.blueprintSprite;
            producedResourceElement.UpdateWithResource(0, resourceDescription, false);
        }
    }
}
