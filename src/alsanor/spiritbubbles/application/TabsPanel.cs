/*
 * Switches between shop tab panels. Clicking an entry's off button selects that entry: its panel
 * and on indicator show, every other tab is hidden, and the shared buy-coins button is made
 * interactable or not for that tab. Pressing the buy-coins button jumps to the entry at index
 * coinShopTab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application {
    public class TabsPanel : MonoBehaviour {
        [Serializable]
        public class TabsPanelEntry {
            public ShopTab panel;
            public RectTransform tabOn;
            public Button tabOff;
            public bool isBuyCoinButtonRequired;
        }

        public BuyCoinsButton buyCoinsButton;
        /// <summary>
        /// Index into tabs; an index outside the list throws when ShowCoinsTab runs.
        /// </summary>
        public int coinShopTab = 0;

        public List<TabsPanelEntry> tabs = new List<TabsPanelEntry>();

        private void Awake() {
            for (int i = 0; i < tabs.Count; i++) {
                var tab = tabs[i];
                // tab is declared inside the loop, so each listener selects its own entry.
                tab.tabOff.AddClickListener(() => {
                    ShowTab(tab);
                });
            }
            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);
        }

        /// <summary>
        /// Show the coin shop - a standard way to focus player's attention to be able to buy coins
        /// </summary>
        public void ShowCoinsTab() {
            ShowTab(tabs[coinShopTab]);
        }

        /// <summary>
        /// Entries are compared by reference. Awake only adds listeners and does not select a tab;
        /// that happens on a click or on ShowCoinsTab.
        /// </summary>
        private void ShowTab(TabsPanelEntry tab) {
            foreach(var t in tabs) {
                SetTabVisible(t, t == tab);
            }
            SetBuyCoinsButtonActive(tab.isBuyCoinButtonRequired);
        }

        private void SetTabVisible(TabsPanelEntry tab, bool isVisible) {
            tab.panel.gameObject.SetActive(isVisible);
            tab.tabOn.gameObject.SetActive(isVisible);
            tab.tabOff.gameObject.SetActive(!isVisible);
        }

        private void SetBuyCoinsButtonActive(bool interactable) {
            buyCoinsButton.buyButton.interactable = interactable;
        }

        private void HandleBuyCoinsButtonPressed() {
            ShowCoinsTab();
        }
    }
}
