/*
 * Keeps the resource bar labels in step with city progress by rewriting them every frame from a
 * coroutine. Callers can freeze that refresh, or swap it for a count-up that runs alongside a
 * flying-icon sequence. SetupWithCityProgress must come first, since every routine reads
 * _cityProgress and _resourceDescriptions. It also reports where each resource's label sits on
 * screen, so icons know where to fly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

namespace alsanor.spiritbubbles.application
{
    public class ResourceBarPanel : MonoBehaviour
    {
        public ResourceListPanel resourceList;
        public Camera resourceBarCamera;

        private ICityProgressReadonly _cityProgress;
        private ResourceDescriptionConfig _resourceDescriptions;
        private Coroutine updateCoroutine;

        public void SetupWithCityProgress(ICityProgressReadonly cityProgress, ResourceDescriptionConfig resourceDescriptions)
        {
            _cityProgress = cityProgress;
            _resourceDescriptions = resourceDescriptions;
            StartUpdateCoroutine();
        }

        private void StopUpdateCoroutine()
        {
            if (updateCoroutine != null)
            {
                StopCoroutine(updateCoroutine);
            }
        }

        private void StartUpdateCoroutine()
        {
            StopUpdateCoroutine();
            updateCoroutine = StartCoroutine(UpdateResourcesRoutine());
        }

        private IEnumerator UpdateResourcesRoutine()
        {
            while (true)
            {
                resourceList.UpdateWithResources(_cityProgress.GetResources(), _resourceDescriptions);
                yield return null;
            }
        }

        /// <summary>
        /// While true, UnfreezeDisplayLabels does not restart the per-frame refresh, which would
        /// otherwise overwrite the counted-up values.
        /// </summary>
        private bool _countingUp;

        public void FreezeDisplayLabels()
        {
            StopUpdateCoroutine();
        }

        public void UnfreezeDisplayLabels()
        {
            if (_countingUp)
            {
                return;
            }
            StartUpdateCoroutine();
        }

        public Coroutine CountUpResources(ResourceCollection collection, Vector2 origin, Sequence animationSequence)
        {
            return StartCoroutine(CountUpResourcesRoutine(collection, origin, animationSequence));
        }

        /// <summary>
        /// The label count-up runs for the sequence's length. Once the sequence completes, the flag
        /// clears and the normal refresh resumes, showing the final totals.
        /// </summary>
        private IEnumerator CountUpResourcesRoutine(ResourceCollection collection, Vector2 origin, Sequence animationSequence)
        {
            StopUpdateCoroutine();
            if (_countingUp)
            {
                SBDebug.LogWarning("Already counting up resources");
            }
            _countingUp = true;

            StartCoroutine(CountUpResourceLabel(collection, animationSequence.Duration()));
            yield return animationSequence.WaitForCompletion();

            _countingUp = false;
            StartUpdateCoroutine();
        }

        /// <summary>
        /// Shows the current total minus the not-yet-counted part of collection, which shrinks
        /// linearly to zero. For example, with a total of 1000, a collection of 200 and a 2 s
        /// duration, at 0.5 s the remainder is 150 and the label shows 850; at the end it shows
        /// 1000. Unscaled time lets it advance while timeScale is 0.
        /// </summary>
        private IEnumerator CountUpResourceLabel(ResourceCollection collection, float duration)
        {
            var current = 0f;
            while (current < duration)
            {
                current += Time.unscaledDeltaTime;
                var normalizedTime = Mathf.Clamp01(current / duration);

                var updatedCollection = _cityProgress.GetResources();
                var subtractiveCollection = new ResourceCollection();
                foreach (var type in Resource.GetAllTypes())
                {
                    var value = updatedCollection.GetAmountOfType(type);
                    value -= Mathf.RoundToInt(Mathf.Lerp(collection.GetAmountOfType(type), 0f, normalizedTime));
                    subtractiveCollection.AddResource(new Resource(type, value));
                }
                resourceList.UpdateWithResources(subtractiveCollection, _resourceDescriptions);
                yield return null;
            }
        }

        /// <summary>
        /// Projects each label element's world position through the bar's own camera into screen
        /// pixels, dropping depth. The resulting map covers every type, as AnimateResourcesSequence
        /// requires.
        /// </summary>
        public Dictionary<Resource.Type, Vector2> GetResourceTypeToScreenPosition()
        {
            var types = Resource.GetAllTypes();
            var mapping = new Dictionary<Resource.Type, Vector2>();
            foreach (var type in types)
            {
                Vector3 world = resourceList.TransformForElementOfResourceType(type).position;
                world = resourceBarCamera.WorldToScreenPoint(world);
                mapping.Add(type, world);
            }
            return mapping;
        }
    }
}
