/*
 * Builds the boost shop list by cloning a hidden row template once per boost type. Each row's buy
 * click becomes a dispatch of that row's boost type on onBuyBoostSignal.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Services.InAppPurchase;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application {
    public class BoostsShopTab : ShopTab {
        public VerticalLayoutGroup contentPanel;
        public BoostShopListElement elementPrefab;

        public ButtonSignal<BoostType> onBuyBoostSignal = new ButtonSignal<BoostType>();

        /// <summary>
        /// Hides the template so only the activated clones show in the list.
        /// </summary>
        public void Awake() {
            elementPrefab.gameObject.SetActive(false);
        }
        
        public void SetUpBoostProducts(List<BoostType> boosts, IBoostDescriptionConfig boostDescription) {
            for (int i = 0; i < boosts.Count; i++) {
                var boostType = boosts[i];
                var boostElement = Instantiate(elementPrefab);

                boostElement.transform.SetParent(contentPanel.transform, false);
                // Clones copy the template's inactive state, so each one has to be switched on
                // here.
                boostElement.gameObject.SetActive(true);

                boostElement.Configure(boostType, boostDescription.GetDescriptionForType(boostType).icon);

                // boostType is a fresh local on each pass, so every listener dispatches its own
                // row's type rather than the last one.
                boostElement.buyButton.onClick.AddListener(() => {
                    onBuyBoostSignal.Dispatch(boostType);
                });
            }
        }
    }
}
