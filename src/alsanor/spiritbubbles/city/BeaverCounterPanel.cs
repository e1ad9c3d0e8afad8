/*
 * Fills a builder counter panel with an "x of y" label, a location text and one generated icon per
 * required builder. The label and location text are hidden once enough builders are collected, and
 * a check image shows instead. Collected builders get the description's pedestal icon and the rest
 * get its missing icon, all parented under the layout group. The layout is then marked for rebuild
 * so the new icons get arranged.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
    public class BeaverCounterPanel: MonoBehaviour
    {
        public TextMeshProUGUI counterLabel;
        public TextMeshProUGUI locationLabel;
        public HorizontalLayoutGroup layoutGroup;
        public Image allBuildersCheck;

        public GameObject placeholderBeaver;

        public void Configure(int buildersCollected, int buildersNeeded, BuilderDescriptionConfigEntry description, IBuildersDependentConfig buildingConfig)
        {
            counterLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, buildersCollected, buildersNeeded);

            var allBuilders = buildersNeeded <= buildersCollected;

            allBuildersCheck.enabled = allBuilders;
            counterLabel.enabled = !allBuilders;

            locationLabel.text = BuildersTextHelper.GetBuildersLocationText(buildingConfig);
            locationLabel.enabled = !allBuilders;

            // The scene's placeholder icon is removed so only generated icons remain in the
            // layout.
            if (placeholderBeaver != null)
            {
                Destroy(placeholderBeaver);
            }


            // setup beavers
            int beaverNumber = 0;

            // beaverNumber carries over from the first loop. With 2 collected of 5 needed, the
            // icons are Collected (0) and (1), then Missing (2) to (4). With 6 collected of 5, six
            // collected icons appear and the second loop runs zero times.
            for (; beaverNumber < buildersCollected; beaverNumber++)
            {
                SetUpBeaver(true, beaverNumber, description.pedestalIcon);
            }

            for (; beaverNumber < buildersNeeded; beaverNumber++)
            {
                SetUpBeaver(false, beaverNumber, description.missingIcon);
            }

            LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
        }

        private void SetUpBeaver(bool isCollected, int beaverNumber, Sprite icon)
        {
            var beaverGo = new GameObject(isCollected?"Collected ("+beaverNumber+")":"Missing ("+beaverNumber+")", typeof(LayoutElement));
            // SetParent keeps the world transform, which can leave a non-unit local scale under a
            // scaled parent, so the scale is reset right after.
            beaverGo.transform.SetParent(layoutGroup.transform);
            beaverGo.transform.localScale = new Vector3(1f, 1f, 1f);
            var beaverIcon = beaverGo.AddComponent<Image>();
            beaverIcon.preserveAspect = true;
            beaverIcon.raycastTarget = true;
            beaverIcon.sprite = icon;
        }
    }
}
