// The City area's scene values (see SceneValues.cs).
using UnityEngine;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles.city;

namespace SpiritBubbles.Host
{
    static partial class SceneValues
    {
        static partial void City(Scene scene, GameObject root)
        {
            foreach (CityStartLevelDialogRoot dialog in root.GetComponentsInChildren<CityStartLevelDialogRoot>(true)) {
                // City tutorials (level 1): the dialog's canvas renders with its UI camera, where the tutorial finds the play button.
                dialog.canvas.worldCamera = dialog.uiCamera;
                // Tiers (the start dialogs, with and without tiers): one rewards entry per tier, each with its coins label,
                // builder and daily-item icons and its completed / play-this-tier / locked panels.
                for (int tier = 1; tier <= 3; tier++) {
                    dialog.rewardsPanel.entries.Add(Blank<EpisodeRewardsPanelEntry>("tier" + tier, dialog.rewardsPanel));
                }
            }
            foreach (TraderDialogRoot trader in root.GetComponentsInChildren<TraderDialogRoot>(true)) {
                // Trade at a trader: the dialog's layouts for one, two and three rows of request and reward.
                trader.leftPanels = new[] { Blank<RectTransform>("left1", trader), Blank<RectTransform>("left2", trader), Blank<RectTransform>("left3", trader) };
                trader.rightPanels = new[] { Blank<RectTransform>("right1", trader), Blank<RectTransform>("right2", trader), Blank<RectTransform>("right3", trader) };
            }
            foreach (SelectFactoryTypeDialogRoot select in root.GetComponentsInChildren<SelectFactoryTypeDialogRoot>(true)) {
                // Build a factory of several resource options: the dialog's items, one per option.
                for (int i = 1; i <= 3; i++) {
                    select.selectableFactoryItems.Add(Blank<SelectableFactoryItem>("factory" + i, select));
                }
            }
            foreach (BuildingNodeSetupBehaviour building in root.GetComponentsInChildren<BuildingNodeSetupBehaviour>(true)) {
                // Buildings (monument, factory... dialogs draw it): the building's art.
                if (building.buildingRenderer.sprite == null) {
                    building.buildingRenderer.sprite = Sprite.Create(new Texture2D(200, 200), new Rect(0, 0, 200, 200), new Vector2(0.5f, 0.5f));
                }
            }
        }
    }
}
