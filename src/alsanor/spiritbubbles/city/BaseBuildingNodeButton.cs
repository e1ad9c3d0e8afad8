/*
 * Base component for a clickable building spot on the city map. Setup wires a main button and an
 * optional upgrade button to signals that carry the node's path, records the main button's
 * original box collider shape and creates a hidden info label. It must run before the other
 * methods, which use the fields it fills. UpdateVisualState has a subclass switch on the renderer
 * and the building elements it needs, hides every element it did not mark, and then fits the click
 * collider to a visible construction site or crime scene. A reveal animation grows the node from
 * zero scale.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using alsanor.spiritbubbles.application;
using Object = UnityEngine.Object;

namespace alsanor.spiritbubbles.city {
    /// <summary>
    /// Subclasses must mark what they show through SetBuildingRendererActive and
    /// SetBuildingElementActive; anything shown another way is switched off again by
    /// HideUnnecessaryElements.
    /// </summary>
    public abstract class BaseBuildingNodeButton : MonoBehaviour {
        public struct SetupData {
            public SpriteRenderer buildingRenderer;
            public Collider2DButton button;
            public Collider2DButton upgradeButton;
            public NodePath path;
            public BuildingType type;
            public Dictionary<BuildingElementType, GameObject> buildingElements;
            public Sprite usedBuildingSprite;
            public BuildingInfoLabel buildingInfoLabelPrefab;
        }

        /// <summary>
        /// Passed unchanged from UpdateVisualState to ShowNecessaryVisuals; this class reads none
        /// of its fields itself.
        /// </summary>
        public struct UpdateData {
            public bool isVisible;
            public bool isUnlocked;
            public bool isBuilt;
            public BaseBuildingNodeButton.UpdateData.Monument monument;
            public BaseBuildingNodeButton.UpdateData.Buildable buildable;
            public BaseBuildingNodeButton.UpdateData.Factory factory;

            public struct Buildable {
                public int buildersNeeded;
                public int buildersCollected;
                public BuildingType builderType;
            }

            public struct Factory {
                public Resource.Type producedResource;
                public List<FactoryUpgradeTier> upgradeTiers;
                public int currentTierIndex;
                public System.DateTime lastTimeUsed;
                public ResourceDescriptionConfig resourceDescription;
                public FactoryDescriptionConfig factoryDescription;
            }

            public struct Monument {
                public bool canBuy;
            }
        }

        /// <summary>
        /// Holds the elements marked active during the current update; HideUnnecessaryElements
        /// deactivates every element that is not in this list.
        /// </summary>
        private List<GameObject> _currentActiveBuildingElements = new List<GameObject>();
        public NodePath path;
        public BuildingType type;
        public ButtonSignal<NodePath> buttonPressed = new ButtonSignal<NodePath>();
        public ButtonSignal<NodePath> upgradeButtonPressed = new ButtonSignal<NodePath>();
        public SpriteRenderer buildingRenderer;
        protected Collider2DButton _button;
        protected Collider2DButton _upgradeButton;
        protected Dictionary<BuildingElementType, GameObject> _buildingElements;
        protected Sprite _usedBuildingSprite;

        private BuildingInfoLabel _infoLabel;
        private bool _buildingRendererIsActive;
        /// <summary>
        /// The original offset and size are captured once in Setup and restored whenever no
        /// construction site or crime scene is visible.
        /// </summary>
        private BoxCollider2D _buttonBoxCollider;
        private Vector3 _buildingColliderOffset;
        private Vector3 _buildingColliderSize;

        public void Setup(SetupData data) {
            buildingRenderer = data.buildingRenderer;
            _button = data.button;
            _button.onClick.AddListener(HandleButtonPressed);
            _buttonBoxCollider = _button.GetComponent<BoxCollider2D>();
            _buildingColliderOffset = _buttonBoxCollider.offset;
            _buildingColliderSize = _buttonBoxCollider.size;
            // The upgrade button is optional; without it, upgradeButtonPressed is never
            // dispatched.
            if (data.upgradeButton != null) {
                _upgradeButton = data.upgradeButton;
                _upgradeButton.onClick.AddListener(HandleUpgradeButtonPressed);
            }
            path = data.path;
            type = data.type;
            _buildingElements = data.buildingElements;
            _usedBuildingSprite = data.usedBuildingSprite;
            CreateInfoLabel(data.buildingInfoLabelPrefab);
        }

        public Bounds GetBounds() {
            // World-space bounds of the main button's collider.
            return _button.attachedCollider.bounds;
        }

        public SpriteRenderer GetConstructionSiteOrCrimeSceneSpriteRenderer() {
            SpriteRenderer spriteRenderer = null;
            // The checks run in priority order: ConstructionSite, then CrimeScene, then
            // BlockingConstructionSite. The result is null if none is present, and each found
            // element must carry the matching component.
            if (_buildingElements.ContainsKey(BuildingElementType.ConstructionSite)) {
                spriteRenderer = _buildingElements[BuildingElementType.ConstructionSite].GetComponent<ConstructionSite>().constructionSiteRenderer;
            } else if (_buildingElements.ContainsKey(BuildingElementType.CrimeScene)) {
                spriteRenderer = _buildingElements[BuildingElementType.CrimeScene].GetComponent<CrimeScene>().crimeSceneRenderer;
            } else if (_buildingElements.ContainsKey(BuildingElementType.BlockingConstructionSite)) {
                spriteRenderer = _buildingElements[BuildingElementType.BlockingConstructionSite].GetComponent<ConstructionSite>().constructionSiteRenderer;
            }
            return spriteRenderer;
        }

        public ResourceProgressBar GetResourceProgressBar() {
            // Returns null when the node has no progress bar element.
            if (_buildingElements.ContainsKey(BuildingElementType.ResourceProgressBar)) {
                return _buildingElements[BuildingElementType.ResourceProgressBar].GetComponent<ResourceProgressBar>();
            } else {
                return null;
            }
        }

        /// <summary>
        /// Empty hook for subclasses; nothing in this class calls it.
        /// </summary>
        public virtual void BeforeDeactivatingConstructionSite() {}

        private void CreateInfoLabel(BuildingInfoLabel buildingInfoLabelPrefab) {
            // The label starts hidden at the node's origin; ShowInfoLabel supplies the world
            // position each time it is shown.
            _infoLabel = Instantiate(buildingInfoLabelPrefab);
            _infoLabel.gameObject.SetActive(false);
            _infoLabel.transform.SetParent(transform);
            _infoLabel.transform.localPosition = Vector3.zero;
        }

        public void ShowInfoLabel(string text, float duration) {
            // The label appears half a unit above the node in world space.
            Vector3 position = transform.position + 0.5f * Vector3.up;
            _infoLabel.Show(text, duration, position);
        }

        public virtual void UpdateVisualState (UpdateData data) {
            // The order matters: visuals are marked first, the unmarked ones are hidden next, and
            // the collider is adjusted last, so activeInHierarchy reflects the final state.
            ShowNecessaryVisuals(data);
            HideUnnecessaryElements();
            AdjustButtonColliderToVisual();
        }

        private void HideUnnecessaryElements () {
            // If the subclass did not call SetBuildingRendererActive during this update, the flag
            // is still false from ResetBuildingElements and the renderer is hidden.
            buildingRenderer.gameObject.SetActive(_buildingRendererIsActive);
            foreach (var buildingElement in _buildingElements) {
                if (!_currentActiveBuildingElements.Contains(buildingElement.Value)) {
                    buildingElement.Value.SetActive(false);
                }
            }
        }

        private void AdjustButtonColliderToVisual() {
            var constructionSite = GetConstructionSiteOrCrimeSceneSpriteRenderer();
            // The implicit bool is Unity's null check. The offset is converted into the button's
            // local space, while the size is copied straight from the world-space bounds.
            if (constructionSite && constructionSite.gameObject.activeInHierarchy) {
                _buttonBoxCollider.offset = _button.transform.InverseTransformPoint(constructionSite.bounds.center);
                _buttonBoxCollider.size = constructionSite.bounds.size;
            }
            else {
                _buttonBoxCollider.offset = _buildingColliderOffset;
                _buttonBoxCollider.size = _buildingColliderSize;
            }
        }

        public void PrepareNodeForRevealAnimation() {
            // Zero scale hides the node until PlayRevealAnimation scales it back up.
            transform.localScale = new Vector3(0f, 0f, 0f);
        }

        public Coroutine PlayRevealAnimation() {
            // Returning the Coroutine lets callers yield until the reveal finishes.
            return StartCoroutine(PlayRevealAnimationRoutine());
        }

        private IEnumerator PlayRevealAnimationRoutine() {
            // Scales to 1 over 0.4 seconds; WaitForCompletion suspends the routine until the tween
            // ends.
            yield return DOTween.Sequence()
                .Insert(0f, transform.DOScale(1f, 0.4f))
                .WaitForCompletion();
        }

        protected abstract void ShowNecessaryVisuals (UpdateData data);

        protected void ResetBuildingElements () {
            // Subclasses call this at the start of each update so elements marked in the previous
            // update do not stay visible.
            _currentActiveBuildingElements.Clear();
            _buildingRendererIsActive = false;
        }

        protected void SetBuildingRendererActive () {
            buildingRenderer.gameObject.SetActive(true);
            _buildingRendererIsActive = true;
        }

        protected void SetBuildingElementActive (GameObject buildingElement) {
            // Marking an element twice adds a duplicate entry, which does not change the Contains
            // check.
            _currentActiveBuildingElements.Add(buildingElement);
            buildingElement.SetActive(true);
        }

        private void HandleButtonPressed() {
            // The path is sent so listeners can tell which node was pressed.
            buttonPressed.Dispatch(path);
        }

        private void HandleUpgradeButtonPressed() {
            upgradeButtonPressed.Dispatch(path);
        }
    }
}
