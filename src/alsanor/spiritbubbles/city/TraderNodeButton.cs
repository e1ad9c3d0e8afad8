using UnityEngine;

namespace alsanor.spiritbubbles.city
{
    /// <summary>
    /// Visualization button of a trader building. Mostly inherits functionality 
    /// from its ancestor (<c>BaseBuildingNodeButton</c>), but adds one specific 
    /// functionality. Switching to "traded" visuals, which is different from 
    /// the standard/base "built" visuals.
    /// </summary>
    public class TraderNodeButton : BaseBuildingNodeButton
    {
        /// <summary>
        /// Grey tint that marks a trader that has already been used.
        /// </summary>
        private static Color USED_COLOR = new Color(0.5f, 0.5f, 0.5f, 1.0f);

        protected override void ShowNecessaryVisuals(UpdateData data)
        {
            // Clears elements from any earlier state before choosing what to show.
            ResetBuildingElements();

            if (data.isVisible)
            {
                if (data.isUnlocked)
                {
                    SetBuildingRendererActive();

                    if (data.isBuilt)
                    {
                        // A built trader shows its used sprite and grey tint but stays
                        // interactable.
                        buildingRenderer.sprite = _usedBuildingSprite;
                        buildingRenderer.color = USED_COLOR;
                    }

                    _button.interactable = true;
                }
                else
                {
                    // A locked trader shows only the hidden-building indicator and cannot be
                    // pressed.
                    SetBuildingElementActive(_buildingElements[BuildingElementType.HiddenBuildingIndicator]);
                    _button.interactable = false;
                }
            }
            else
            {
                _button.interactable = false;
            }
        }
    }
}
