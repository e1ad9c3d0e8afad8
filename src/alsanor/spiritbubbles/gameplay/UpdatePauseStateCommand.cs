/*
 * Base for commands that change the pause stack. ApplyCurrentState maps the top reason to the
 * engine's running state, slow motion and tweens. GameLogic, Player and Tutorial stop the engine,
 * while ChainReaction slows time when chainReactionSlomo is on and stops the engine otherwise.
 * Tweens with the id "Gameplay" are paused or resumed to match.
 */
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public abstract class UpdatePauseStateCommand : BaseNoAllocCommand
	{
		[Inject] public IUpdateEngine _updateEngine { private get; set; }
		[Inject] public PauseModel _pauseModel { protected get; set; }
		[Inject] public FeatureFlags _featureFlags { protected get; set; }

		protected void ApplyCurrentState()
		{
			var reason = _pauseModel.CurrentPauseReason;
            var paused = reason == PauseReason.GameLogic || reason == PauseReason.Player || reason == PauseReason.Tutorial;
            // Tween pausing is decided before the chain reaction case, so chain reactions never
            // pause tweens, even when they stop the engine.
            var pauseTweens = paused;

            if (_featureFlags.chainReactionSlomo)
            {
                var isChainReaction = reason == PauseReason.ChainReaction;
                // Slow motion is cleared for every reason other than ChainReaction.
                _updateEngine.SetSlowMoState(isChainReaction);
            }
            else
            {
                paused = paused || reason == PauseReason.ChainReaction;
            }

            _updateEngine.SetRunningState(!paused);
            var gameplayTweens = DOTween.TweensById("Gameplay");

            if (gameplayTweens != null)
			{
                foreach (var tween in gameplayTweens)
                {
                    if (pauseTweens)
                    {
                        tween.Pause();
                    }
                    else
                    {
                        tween.Play();
                    }
                }
            }
		}
	}
}
