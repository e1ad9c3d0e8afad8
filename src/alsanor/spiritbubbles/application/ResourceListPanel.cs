/*
 * Lays out ResourceListElement rows under this transform, all cloned from the prefab. Rows show
 * resource amounts, boosts and an optional leading coins row. Awake pre-creates one pooled element
 * per resource type, which UpdateWithResources shows or hides; boost and coins rows are new clones
 * on every call. Row order comes from sibling indices, offset by one when a header exists, and
 * CreateShowAnimation staggers each active row by its sibling index.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Void = Substance.Game.Void;

namespace alsanor.spiritbubbles.application
{
    public class ResourceListPanel : MonoBehaviour
    {
        public RectTransform header;
        public ResourceListElement elementPrefab;
        /// <summary>
        /// One pooled element per resource type, filled in Awake, so lookups by type always find an
        /// entry.
        /// </summary>
        private readonly Dictionary<Resource.Type, ResourceListElement> _elements = new Dictionary<Resource.Type, ResourceListElement>();
        private readonly List<ResourceListElement> _activeElements = new List<ResourceListElement>();

        private void Awake()
        {
            // Hides the template itself so it is never shown as a row.
            elementPrefab.gameObject.SetActive(false);
            var allResourceTypes = Resource.GetAllTypes();
            foreach (var resourceType in allResourceTypes)
            {
                var newElement = CreateNewElement();
                _elements[resourceType] = newElement;
            }
        }

        public void UpdateWithResources(ResourceCollection resources, IResourceDescriptionConfig resourceDescriptions,
            bool showNonPositive = false, List<Resource.Type> missingResourceTypes = null)
        {
            var allResourceTypes = Resource.GetAllTypes();
            foreach (var resourceType in allResourceTypes)
            {
                var element = _elements[resourceType];
                var amount = resources.GetAmountOfType(resourceType);

                // A positive amount always shows its row. A zero or negative amount shows only
                // when showNonPositive is set and the collection actually holds an entry of that
                // type; for example, an entry with amount 0 and showNonPositive true is shown with
                // "0".
                if (amount > 0 || (showNonPositive && resources.HasResourceOfType(resourceType)))
                {
                    var isMissing = missingResourceTypes != null && missingResourceTypes.Contains(resourceType);

                    element.gameObject.SetActive(true);
                    _activeElements.Add(element);
                    // The resource type's integer value sets the slot, so rows follow the enum
                    // order, shifted by one when there is a header.
                    element.transform.SetSiblingIndex(GetSiblingIndex((int)resourceType));
                    element.UpdateWithResource(amount, resourceDescriptions.GetDescriptionForType(resourceType),
                        isMissing);
                }
                else
                {
                    element.gameObject.SetActive(false);
                    _activeElements.Remove(element);
                }
            }
        }

        public void UpdateWithBoosts(List<Boost> boosts, IBoostDescriptionConfig boostDescriptions)
        {
            for (var i = 0; i < boosts.Count; i++)
            {
                var boost = boosts[i];
                var element = CreateNewElement();
                element.gameObject.SetActive(true);
                _activeElements.Add(element);
                // Boost rows are placed after the slots counted for resource types. For example,
                // with 5 pooled types the first boost gets index 5 and the second gets 6.
                element.transform.SetSiblingIndex(_elements.Count + i);
                element.UpdateWithBoosts(boost.amount, boostDescriptions.GetDescriptionForType(boost.boostType));
            }
        }

        public void UpdateWithResourceTypes(List<Resource.Type> resourceTypes, IResourceDescriptionConfig resourceDescriptions)
        {
            // Every listed type gets amount 1, which is positive, so each is shown, with no
            // missing flags.
            var collection = new ResourceCollection(resourceTypes.ConvertAll(resType => new Resource(resType, 1)));
            UpdateWithResources(collection, resourceDescriptions);
        }

        public void PrependCoins(int amount, ICoinsShopDescriptionsConfig coinsShopDescriptions, bool areMissing=false)
        {
            var element = CreateNewElement();
            element.gameObject.SetActive(true);
            _activeElements.Add(element);
            // The coins row takes the first item slot, and SetSiblingIndex pushes the row already
            // there down by one.
            element.transform.SetSiblingIndex(GetSiblingIndex(0));
            element.UpdateWithCoins(amount, coinsShopDescriptions.GetIcon(), areMissing);
        }

        /// <summary>
        /// Returns the pooled element for the type even when that element is currently hidden.
        /// </summary>
        public Transform TransformForElementOfResourceType(Resource.Type resourceType)
        {
            var element = _elements[resourceType];
            return element.transform;
        }

        public Sequence CreateShowAnimation()
        {
            var showSequence = DOTween.Sequence();
            foreach (var element in _activeElements)
            {
                // Each row starts 0.1 s per sibling index, so index 3 begins at 0.3 s. From()
                // animates from alpha 0, and the relative From(true) starts the row 100 units to
                // the right of its current spot.
                var elementDelay = element.transform.GetSiblingIndex() * 0.1f ;
                showSequence.Insert(elementDelay, element.canvasGroup.DOFade(0, 0.3f).From());
                showSequence.Insert(elementDelay, element.canvasGroup.transform.DOLocalMoveX(100, 0.3f).From(true));
            }

            return showSequence;
        }

        private ResourceListElement CreateNewElement()
        {
            var element = Instantiate(elementPrefab);
            // Passing false keeps the prefab's local position, rotation and scale under this
            // parent instead of preserving world placement.
            element.transform.SetParent(transform, false);
            element.gameObject.SetActive(false);
            return element;
        }

        private int GetSiblingIndex(int itemIndex)
        {
            // The header acts as an item as well, so we need to add the original item's index to the (optional) header
            return header != null ? itemIndex + 1 : itemIndex;
        }
    }
}
