/*
 * Shows one level node on the city map as a collider button whose clicks are re-dispatched with
 * the node's path, plus a label, tier dots, alternate sprites and a current-level particle effect.
 * Callers fill a Data struct and pass it to UpdateVisuals, which either hides the object or
 * applies the whole visible state. Reveals first shrink the visual holder to zero, then grow it
 * back to full size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Alsanor.Signals;
using DG.Tweening;

namespace alsanor.spiritbubbles.city
{
    /// <summary>
    /// Serves as visualization button for a given level node on the city map.
    /// </summary>
    public class LevelNodeButton : MonoBehaviour
    {
        public Collider2DButton button;
        public TextMeshPro labelOutline;
        public TextMeshPro labelFront;
        public List<GameObject> dots;
        public Sprite beaverSprite;
        public Sprite beaverSpritePressed;
        public Sprite completedSprite;
        public Sprite completedSpritePressed;
        public SpriteRenderer dailyChallengeIcon;
        public ParticleSystem currentLevelParticleSystem;

        public Transform visualHolder;
        public NodePath path;

        public ButtonSignal<NodePath> buttonPressed = new ButtonSignal<NodePath>();

        private void Awake()
        {
            // Wired once in Awake, so each click dispatches whatever path holds at that moment;
            // path must be set before the first press.
            button.onClick.AddListener(HandleButtonPressed);
        }

        public struct Data
        {
            public bool isVisible;
            public bool isUnlocked;
            public bool isShowingBuilder;
            public Sprite builderSpriteToUse;
            public int tiersBeaten;
            public int tiersTotal;
            public bool isCurrentLevel;
        }

        private void HandleButtonPressed()
        {
            buttonPressed.Dispatch(path);
        }

        public void UpdateVisuals(Data data)
        {
            // Hidden buttons deactivate their whole GameObject and skip ConfigureVisibleState, so
            // they keep their last visuals.
            gameObject.SetActive(data.isVisible);

            if (data.isVisible)
            {
                ConfigureVisibleState(data);
            }
        }

        public void ToggleLock(bool unlocked, bool current)
        {
            button.interactable = unlocked;
            // The current-level effect only shows when the node is also unlocked.
            SetCurrentLevelParticleSystem((unlocked) && (current));
        }


        public void SetDailyChallenge(Sprite icon)
        {
            dailyChallengeIcon.enabled = true;
            dailyChallengeIcon.sprite = icon;
        }

        private void ConfigureVisibleState(Data data)
        {
            button.interactable = data.isUnlocked;
            if (data.isShowingBuilder)
            {
                // Builder sprites are set first, so completed sprites set below win when both
                // apply.
                button.targetGraphic.sprite = beaverSprite;
                button.normalSprite = beaverSprite;
                button.pressedSprite = beaverSpritePressed;
            }

            // A node with no tiers is never completed; e.g. 0 of 0 is not, 3 of 3 is.
            bool isCompleted = (data.tiersBeaten == data.tiersTotal) && (data.tiersBeaten > 0);
            if (isCompleted)
            {
                button.targetGraphic.sprite = completedSprite;
                button.normalSprite = completedSprite;
                button.pressedSprite = completedSpritePressed;
                dots.ForEach(delegate (GameObject dot)
                {
                    dot.SetActive(false);
                });
            }
            else
            {
                // setup checkbox stars for number of tiers beaten
                for (int i = 0; i < dots.Count; ++i)
                {
                    // Dots from index tiersBeaten upward are hidden; e.g. 1 beaten with 3 dots
                    // hides dots 1 and 2.
                    if (i >= data.tiersBeaten)
                    {
                        // dot is not checked
                        dots[i].SetActive(false);
                    }
                }
            }

            SetCurrentLevelParticleSystem(data.isCurrentLevel);

            // Each update clears the daily-challenge icon, so SetDailyChallenge has to run after
            // UpdateVisuals.
            dailyChallengeIcon.enabled = false;
        }

        public void PrepareNodeForRevealAnimation()
        {
            visualHolder.localScale = new Vector3(0f, 0f, 0f);
        }

        public Coroutine PlayRevealAnimation()
        {
            return StartCoroutine(PlayRevealAnimationRoutine());
        }

        private IEnumerator PlayRevealAnimationRoutine()
        {
            // Grows the holder to scale 1 over 0.4 seconds; the coroutine ends when the tween
            // completes.
            yield return DOTween.Sequence()
                .Insert(0f, visualHolder.DOScale(1, 0.4f))
                .WaitForCompletion();
        }

        private void SetCurrentLevelParticleSystem(bool isCurrent)
        {
            // Play is only called when the effect is turned on.
            currentLevelParticleSystem.gameObject.SetActive(isCurrent);
            if (isCurrent)
            {
                currentLevelParticleSystem.Play();
            }
        }

        public void SetText(string text)
        {
            // Both labels get the same text so the outline matches the front.
            labelOutline.text = text;
            labelFront.text = text;
        }
    }
}
