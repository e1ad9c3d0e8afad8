/*
 * Modal dialog shown when a building lacks builders. After injection, Configure must be called
 * with the building's node path and the builder type. It looks up the node and counts in the city
 * model and sets the building sprite, a worksite title, a collected-of-needed counter, location
 * text and the builder icon. Only the factory and restaurant builder types are supported. The
 * close button dismisses the dialog.
 */
using ImmutableCollections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class NotEnoughBuildersDialogRoot : AnimatedModalSceneRoot
    {
	    [Inject]
	    public CityModel _cityModel { private get; set; }
	    
	    [Inject]
        public application.IBuilderDescriptionsConfig _builderDescriptionsConfig { private get; set; }

        public Button closeButton;
        public TextMeshProUGUI titleLabel;
        public Image buildingIcon;
        public Image builderIcon;
        public TextMeshProUGUI counterLabel;
        public TextMeshProUGUI buildersLocationLabel;
        public Image standingBuilderFactory;
        public Image standingBuilderRestaurant;
        public Image bgGlowImage;
		
        public override void OnPostConstruct()
        {
            closeButton.onClick.AddListener( HandleCloseButtonClicked );
        }

        /// <summary>
        /// Sets up every label and image for one building. Call it before the dialog is seen.
        /// </summary>
        public void Configure( NodePath nodePath, BuildingType builderType )
        {
            var node = _cityModel.GetBuildersDependentNodeAt( nodePath );

            buildingIcon.sprite = BuildingSpriteHelper.GetSprite(nodePath, _cityModel);

            // Both standing builder images are hidden first, so the switch below shows at most
            // one.
            standingBuilderFactory.gameObject.SetActive( false );
            standingBuilderRestaurant.gameObject.SetActive( false );
            
            var buildingTypeString = string.Empty;
            // Only Factory and Restaurant fill in the dialog. Monument and any other value throw
            // before any text is set.
            switch ( builderType )
            {
                case BuildingType.Factory:
                    buildingTypeString = L.Format( LocaKeys.CITY_factory_worksite );
                    standingBuilderFactory.gameObject.SetActive( true );
                    break;
                case BuildingType.Restaurant:
                    buildingTypeString = L.Format( LocaKeys.CITY_restaurant_worksite );
                    standingBuilderRestaurant.gameObject.SetActive( true );
                    break;
                case BuildingType.Monument:
                default:
                    throw new UnityEngine.UnityException( "Unsupported builder type for NotEnoughBuilders: " + builderType );
            }
            titleLabel.text = buildingTypeString;

            // Collected count then needed count, e.g. "2 of 5" when two of five builders are
            // gathered, with the exact wording taken from the localized format.
            counterLabel.text = L.Format( LocaKeys.GENERAL_x_of_y_label,
	            _cityModel.GetAmountOfBuildersCollectedForBuilding( nodePath ),
	            _cityModel.GetAmountOfBuildersNeededForBuilding( nodePath ) );

            buildersLocationLabel.text = BuildersTextHelper.GetBuildersLocationText( node );

            // Builder icon comes from the description config entry for the same builder type used
            // in the switch.
            builderIcon.sprite = _builderDescriptionsConfig.GetDescriptionForType( builderType ).icon;
        }

        private void HandleCloseButtonClicked()
        {
            Dismiss();
        }
    }
}
