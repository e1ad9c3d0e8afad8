/*
 * Shows a modal for a city node whose building already exists. Configure sets the icon, name and
 * explanatory text for the node, then switches between trader-specific and general UI elements.
 * The sprite, building type and name come from the injected city model and sprite helper. The text
 * comes from GetAlreadyBuiltText, which needs the content service only for monuments. Configure
 * must run after injection, since every step reads an injected member, and the close button
 * dismisses the dialog without a result.
 */
using alsanor.spiritbubbles.city.config;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class AlreadyBuiltDialogRoot : AnimatedModalSceneRoot
    {
        public Button closeButton;
        public TextMeshProUGUI nameLabel;
        public Image buildingIcon;
        public TextMeshProUGUI infoLabel;
        /// <summary>
        /// Shown only for Trader buildings; otherBuildingsElements holds the other group, and
        /// EnableElementsForType activates one group and deactivates the other.
        /// </summary>
        public List<GameObject> traderElements;
        public List<GameObject> otherBuildingsElements;
        public Image bgGlowImage;

        public AlreadyBuiltDialogRoot()
        {
        }

        [Inject]
		public CityModel _cityModel { private get; set; }

        [Inject]
        public ContentService _contentService { private get; set; }

        [Inject]
        public IBuildingSpriteHelper _buildingSpriteHelper { private get; set; }

        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(Dismiss);
        }

        public void Configure(NodePath nodePath)
        {
            buildingIcon.sprite = _buildingSpriteHelper.GetSprite(nodePath, _cityModel);
            BuildingType buildingType = _cityModel.GetBuildingType(nodePath);

            nameLabel.text = LocalizationHelpers.GetBuildingName(_cityModel, nodePath);
            infoLabel.text = GetAlreadyBuiltText(buildingType, nodePath);
            EnableElementsForType(buildingType);

        }

        /// <summary>
        /// Monuments get one of three texts depending on position. The last monument of a city says
        /// whether another city follows, which is checked through the world city list, and an
        /// earlier monument gets the general monument text. Every other type is handed to
        /// LocalizationHelpers.
        /// </summary>
        private string GetAlreadyBuiltText(BuildingType buildingType, NodePath nodePath)
        {
            if (buildingType == BuildingType.Monument)
            {
                if (_cityModel.IsBuildingEndOfCity(nodePath))
                {
                    if (_contentService.GetWorldCities().IsLastCity(nodePath.city))
                    {
                        return L.Format(LocaKeys.CITY_last_monument_no_next_city);
                    }
                    else
                    {
                        return L.Format(LocaKeys.CITY_last_monument_next_city);
                    }
                }
                return L.Format(LocaKeys.CITY_already_built_monument);
                
            } else
            {
                return LocalizationHelpers.GetAlreadyBuiltText(buildingType);
            }
        }

        /// <summary>
        /// A Trader shows traderElements and hides otherBuildingsElements; every other type,
        /// monuments included, gets the reverse.
        /// </summary>
        private void EnableElementsForType(BuildingType buildingType)
        {
            if(buildingType == BuildingType.Trader)
            {
                traderElements.ForEach((elem) => {
                    elem.SetActive(true);
                });

                otherBuildingsElements.ForEach((elem) => {
                    elem.SetActive(false);
                });
            } else
            {
                traderElements.ForEach((elem) => {
                    elem.SetActive(false);
                });

                otherBuildingsElements.ForEach((elem) => {
                    elem.SetActive(true);
                });
            }
    }
    }
}
