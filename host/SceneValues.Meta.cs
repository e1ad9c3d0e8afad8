// The meta dialogs' scene values (shops, lives, settings, daily challenge), set as each scene loads.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;

namespace SpiritBubbles.Host
{
    static partial class SceneValues
    {
        static partial void Meta(Scene scene, GameObject root)
        {
            foreach (OutOfLivesRoot lives in root.GetComponentsInChildren<OutOfLivesRoot>(true)) {
                // Lives (OutOfLives): the video and extended-lives buttons and labels sit in the panels the dialog shows or hides.
                Into(lives.watchVideoPanel, lives.watchVideoButton, lives.videosAvailablePanel, lives.videosAvailableButtonLabel, lives.videosNotAvailablePanel);
                Into(lives.buyExtendedLivesPanel, lives.buyExtendedLivesButton, lives.extendedLivesButtonLabel, lives.extendedLivesButtonPriceLabel);
            }
            foreach (alsanor.spiritbubbles.city.MapSettingsGeneralPanel general in root.GetComponentsInChildren<alsanor.spiritbubbles.city.MapSettingsGeneralPanel>(true)) {
                // Settings: the language button sits in the language panel (shown when the languageSwitch flag is on).
                Into(general.languagePanel, general.languageButton, general.languageButtonLabel);
            }
            foreach (BoostShopDialogRoot dialog in root.GetComponentsInChildren<BoostShopDialogRoot>(true)) {
                // Shops (boost packs): the item template sits in the dialog's list, where Setup puts its copies.
                dialog.shopItemPrefab = Blank<BoostShopItem>("shopItem", Blank<RectTransform>("items", dialog));
            }
            foreach (CoinsShopTab tab in root.GetComponentsInChildren<CoinsShopTab>(true)) {
                // Shops (a bought coins pack): the coins tab counts the coins up on its shop's coins label.
                tab.buyCoinsButton.coinsLabel = tab.GetComponentInParent<BaseShopRoot>().coinsLabel;
            }
            foreach (ExtrasShopTab extras in root.GetComponentsInChildren<ExtrasShopTab>(true)) {
                // Shops: the extended-lives element sits in the tab's scroll view, which ShowDisabledLabel hides without a store.
                Into(extras.scrollRect, extras.extendedLivesElement);
            }
            foreach (TabsPanel panel in root.GetComponentsInChildren<TabsPanel>(true)) {
                // Shops: the tabbed shop's three tabs (coins first, as TabsPanel.coinShopTab says), coins shown at the start.
                TabbedShopRoot shop = panel.GetComponentInParent<TabbedShopRoot>();
                if (shop == null) {
                    continue;
                }
                ShopTab[] panels = { shop.coinShopTab, shop.extrasShopTab, shop.boostShopTab };
                string[] names = { "coinsTab", "extrasTab", "boostsTab" };
                panel.tabs = new List<TabsPanel.TabsPanelEntry>();
                for (int i = 0; i < panels.Length; i++) {
                    var entry = new TabsPanel.TabsPanelEntry {
                        panel = panels[i], tabOn = Blank<RectTransform>(names[i] + "On", panel), tabOff = Blank<Button>(names[i] + "Button", panel),
                        isBuyCoinButtonRequired = i != 0
                    };
                    panel.tabs.Add(entry);
                    entry.panel.gameObject.SetActive(i == 0);
                    entry.tabOn.gameObject.SetActive(i == 0);
                    entry.tabOff.gameObject.SetActive(i != 0);
                }
            }
        }

        static void Into(Object panel, params Object[] parts)
        {
            Transform parent = panel is GameObject go ? go.transform : ((Component)panel).transform;
            foreach (Object part in parts) {
                (part is GameObject g ? g.transform : ((Component)part).transform).SetParent(parent, false);
            }
        }
    }
}
