/*
 * One row of the boost shop list. Configure puts the given sprite in the icon and fills the header
 * and description labels from the localization helpers for that boost type. The owning tab wires
 * buyButton.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Services.InAppPurchase;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application {
    public class BoostShopListElement : MonoBehaviour {
        public Image icon;
        public TextMeshProUGUI boostNameLabel;
        public TextMeshProUGUI descriptionLabel;
        public Button buyButton;
        
        public void Configure(BoostType boostType, Sprite boostSprite) {
            icon.sprite = boostSprite;
            boostNameLabel.text = LocalizationHelpers.GetBoostHeader(boostType);
            descriptionLabel.text = LocalizationHelpers.GetBoostDescription(boostType);
        }
    }
}
