/*
 * A single list row that shows an icon and a formatted amount. It can also restyle its label and
 * toggle companion objects to mark the amount as missing. The label's original color and font
 * material are captured in Awake, so the missing style can be reverted later.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Void = Substance.Game.Void;

namespace alsanor.spiritbubbles.application
{
    public class ResourceListElement : MonoBehaviour
    {
        [Header("Required fields")]
        public Image image;
        public TextMeshProUGUI label;
        
        [Header("Optional for animations")]
        public CanvasGroup canvasGroup;
        
        [Header("Optional for missing resources")]
        public Color missingColor;
        public Material missingMaterial;
        public GameObject[] showIfMissingElements;
        public GameObject[] showIfNotMissingElements;
        
        private Color _normalColor;
        private Material _normalMaterial;

        /// <summary>
        /// This must run before UpdateIsMissing. Otherwise _normalColor keeps its default of
        /// transparent black, and clearing the missing state would make the label invisible.
        /// </summary>
        private void Awake()
        {
            if (label != null)
            {
                _normalColor = label.color;
                _normalMaterial = label.fontMaterial;
            }
        }

        public void UpdateWithResource(int amount, ResourceDescriptionConfigEntry description, bool isMissing = false)
        {
            if (image != null)
            {
                image.sprite = description.icon;
            }

            if (label != null)
            {
                var amountText = L.FormatNumber(amount);
                label.text = amountText;
            }

            UpdateIsMissing(isMissing);
        }

        public void UpdateWithCoins(int amount, Sprite icon, bool isMissing = false)
        {
            if (image != null)
            {
                image.sprite = icon;
            }

            if (label != null)
            {
                label.text = L.FormatNumber(amount);
            }

            UpdateIsMissing(isMissing);
        }

        private void UpdateIsMissing(bool isMissing)
        {
            if (label != null)
            {
                label.color = isMissing ? missingColor : _normalColor;
                // The font material is swapped only when missingMaterial is assigned, so rows
                // without one keep their current material.
                if (missingMaterial != null)
                {
                    label.fontMaterial = isMissing ? missingMaterial : _normalMaterial;
                }
            }

            // Objects in the first array follow the flag and objects in the second follow its
            // opposite, so one group shows when missing and the other when not.
            foreach (var obj in showIfMissingElements)
            {
                obj.SetActive(isMissing);
            }

            foreach (var obj in showIfNotMissingElements)
            {
                obj.SetActive(!isMissing);
            }
        }

        /// <summary>
        /// Unlike the other update methods, this one never calls UpdateIsMissing, so the label
        /// style and toggled objects stay as they were.
        /// </summary>
        public void UpdateWithBoosts(int amount, BoostDescriptionConfigEntry description)
        {
            if (image != null)
            {
                image.sprite = description.icon;
            }

            if (label != null)
            {
                label.text = L.FormatNumber(amount);
            }
        }
    }
}
