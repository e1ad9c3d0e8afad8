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
            foreach (TabsPanel panel in root.GetComponentsInChildren<TabsPanel>(true)) {
                // Shops: the tabbed shop's three tabs (coins first, as TabsPanel.coinShopTab says), coins shown at the start.
                TabbedShopRoot shop = panel.GetComponentInParent<TabbedShopRoot>();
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
    }
}
