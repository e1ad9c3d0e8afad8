/*
 * Shows a modal tutorial popup with a localized caption and a looping demo animation.
 * SetupForPopupType looks up the caption key for the popup type and starts a coroutine. The
 * coroutine additively loads a scene named after that type, reparents the scene's
 * TutorialSceneAnimator under animationRootAnchor, starts it and then destroys the loaded root.
 * When the unskippableInGameTutorials flag is set, the close button is hidden at construction and
 * only revealed after one animation loop, capped at MAX_INPUT_BLOCKING_TIME. The close sequence
 * stops the animator once the base close animation has played.
 */
namespace alsanor.spiritbubbles.gameplay {
    using System.Collections;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using alsanor.spiritbubbles.foundation;
    using alsanor.spiritbubbles;

    public class GameplayTutorialPopupRoot: AnimatedModalSceneRoot {
        /// <summary>
        /// Upper bound, in real-time seconds, on how long the close button stays hidden in
        /// unskippable mode.
        /// </summary>
        const float MAX_INPUT_BLOCKING_TIME = 10f;

        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }
        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        [Inject]
        public FeatureFlags _featureFlags { private get; set; }

        public TextMeshProUGUI label;
        public CanvasGroup animationFrame;
        public CanvasGroup closeButtonCanvasGroup;
        public Button closeButton;
        public Image closeButtonImage;
        public TextMeshProUGUI closeButtonLabel;
        public Transform animationRootAnchor;

        /// <summary>
        /// Set only after the animation scene has loaded, so it stays null if the popup closes
        /// first; StopTutorialAnimation checks for that.
        /// </summary>
        TutorialSceneAnimator _sceneAnimator;

        /// <summary>
        /// Each popup type that can be shown must have an entry here; SetupForPopupType throws for
        /// any type that is missing.
        /// </summary>
        static readonly Dictionary<TutorialPopupType, string> locaKeysForTutorials = new Dictionary<TutorialPopupType, string>{
            {TutorialPopupType.MatchThree, LocaKeys.TUTORIAL_popup_match_three},
            {TutorialPopupType.BubbleBounce, LocaKeys.TUTORIAL_popup_bubble_bounce},
            {TutorialPopupType.ChainReaction, LocaKeys.TUTORIAL_popup_chain_reaction},
            {TutorialPopupType.GoldenHinge, LocaKeys.TUTORIAL_popup_golden_hinge},
            {TutorialPopupType.Collectible, LocaKeys.TUTORIAL_popup_collectible},
            {TutorialPopupType.Companion, LocaKeys.TUTORIAL_popup_companion},
            {TutorialPopupType.ObjectiveBalloonBlock, LocaKeys.TUTORIAL_popup_objective_balloon_block},
            {TutorialPopupType.ObjectiveBalloonBounce, LocaKeys.TUTORIAL_popup_objective_balloon_bounce},
            {TutorialPopupType.ObjectiveFire, LocaKeys.TUTORIAL_popup_objective_fire},
            {TutorialPopupType.RemoveHingeBoost, LocaKeys.TUTORIAL_popup_remove_hinge_boost},
            {TutorialPopupType.FireballBoost, LocaKeys.TUTORIAL_popup_fireball_boost},
            {TutorialPopupType.BombRushBoost, LocaKeys.TUTORIAL_popup_bomb_rush_boost},
            {TutorialPopupType.Hinge, LocaKeys.TUTORIAL_popup_hinge},
            {TutorialPopupType.PigeonHouseDestruction, LocaKeys.TUTORIAL_popup_objective_pigeon_house},
            {TutorialPopupType.PigeonHouseHinge, LocaKeys.TUTORIAL_popup_objective_pigeon_screw}
        };

        public override void OnPostConstruct() {
            closeButton.AddClickListener(Dismiss);
            // Hiding happens here so the button is already invisible when the open sequence runs.
            if(_featureFlags.unskippableInGameTutorials) {
                HideCloseButton();
            }
        }

        public void SetupForPopupType(TutorialPopupType popupType) {
            if(locaKeysForTutorials.ContainsKey(popupType)) {
                label.text = L.Format(locaKeysForTutorials[popupType]);
                // The scene name is the enum name plus a fixed suffix, so
                // TutorialPopupType.MatchThree loads "MatchThreeGameplayTutorialPopupAnimation".
                _coroutineRunner.StartRoutine(LoadAnimationSceneAndStartAnimationRoutine(popupType + "GameplayTutorialPopupAnimation"));
            } else {
                throw new UnityException("No loca key found for popup type: " + popupType);
            }
        }

        IEnumerator LoadAnimationSceneAndStartAnimationRoutine(string sceneName) {
            var command = _commandFactory.Get<LoadSceneAdditiveCommand<GameplayTutorialPopupAnimationSceneRoot>>();
            // Execution resumes here only after the additive load finishes, so LoadedSceneRoot is
            // read after it is available.
            yield return command.ExecuteAsync(sceneName);
            var animationSceneRoot = command.LoadedSceneRoot;
            if(animationSceneRoot) {
                _sceneAnimator = animationSceneRoot.sceneAnimator;
                // Passing false keeps the animator's local position, rotation and scale, so it is
                // laid out relative to the anchor. Reparenting first also moves it out of the
                // loaded root's hierarchy, so the Destroy below leaves it in place.
                _sceneAnimator.transform.SetParent(animationRootAnchor, false);
                if(_featureFlags.unskippableInGameTutorials) {
                    float oneLoopAnimationDuration = _sceneAnimator.StartAnimationAndGetDuration();
                    // A 14 s loop is cut to 10 s, so the close button appears after 10 s even
                    // though the loop is still playing.
                    if(oneLoopAnimationDuration > MAX_INPUT_BLOCKING_TIME) {
                        SBDebug.LogWarning("Animation loop is too long for blocing input", sceneName);
                        oneLoopAnimationDuration = MAX_INPUT_BLOCKING_TIME;
                    }
                    // The wait uses real time, so it still runs out while Time.timeScale is zero.
                    yield return new WaitForSecondsRealtime(oneLoopAnimationDuration);
                    ShowCloseButton();
                } else {
                    _sceneAnimator.StartAnimationAndGetDuration();
                }
                Destroy(animationSceneRoot.gameObject);
            } else {
                throw new UnityException("Loaded tutorial animation scene does not contain a valid AnimationSceneRoot.");
            }
        }

        /// <summary>
        /// From() tweens start at the given value and animate back to the current one. The Insert
        /// offsets stagger the elements: the label at 0.3 s, the frame at 0.4 s and the close
        /// button at 0.5 s, each scaling up from 0.1 over 0.3 s with OutBack and fading in over 0.1
        /// s.
        /// </summary>
        protected override Sequence CreateOpenSequence() {
            return base.CreateOpenSequence()
                .Insert(0.3f, label.transform.DOScale(0.1f, 0.3f).From().SetEase(Ease.OutBack))
                .Insert(0.3f, DOTween.To(() => label.alpha, a => label.alpha = a, 0f, .1f)
                .From())
                .Insert(0.4f, animationFrame.transform.DOScale(.1f, .3f).From().SetEase(Ease.OutBack))
                .Insert(0.4f, animationFrame.DOFade(0, .1f).From())
                .Insert(0.5f, closeButton.transform.DOScale(.1f, .3f).From().SetEase(Ease.OutBack))
                .Insert(0.5f, closeButtonImage.DOFade(0, .1f).From())
                .Insert(0.5f, DOTween.To(() => closeButtonLabel.alpha, a => closeButtonLabel.alpha = a, 0f, .1f)
                .From());
        }
        protected override Sequence CreateCloseSequence() {
            // Stopping runs in a callback appended after the base close tweens, so the animation
            // stays visible while the popup animates out.
            return base.CreateCloseSequence().AppendCallback(StopTutorialAnimation);
        }

        protected override bool HandleBackButton() {
            return false;
        }

        void StopTutorialAnimation() {
            if(_sceneAnimator) {
                _sceneAnimator.StopAnimation();
            }
        }

        void HideCloseButton() {
            // Lowering the alpha alone would leave the invisible button clickable, so interactable
            // is cleared as well.
            closeButtonCanvasGroup.alpha = 0f;
            closeButton.interactable = false;
        }

        void ShowCloseButton() {
            closeButton.interactable = true;
            // SetUpdate(true) runs this on unscaled time, matching the real-time wait that comes
            // before it. The button grows from 0.8 of its scale while the canvas group fades in
            // over 0.2 s.
            DOTween.Sequence()
                .Insert(0f, closeButtonCanvasGroup.DOFade(1f, 0.2f))
                .Insert(0f, closeButton.transform.DOScale(Vector3.one * 0.8f, 0.2f).From())
                .SetUpdate(true);
        }
    }
}
