/*
 * Modal shown after a successful video ad: it displays the text set by Configure, plays a sound
 * and then closes itself.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class VideoAdSuccessfulRoot : AnimatedModalSceneRoot
    {
        public TextMeshProUGUI textLabel;

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public void Configure(string text)
        {
            textLabel.text = text;
        }

        protected override Sequence CreateOpenSequence()
        {
            Sequence sequence = base.CreateOpenSequence();
            // Appended after the base open animation, so the sound plays when opening finishes and
            // Dismiss runs 1.5 seconds later.
            Sequence autoCloseSequence = DOTween.Sequence()
                .InsertCallback(0.0f, () => _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.LIVES_REFILLED, true))
                .InsertCallback(1.5f, () => Dismiss());
            sequence.Append(autoCloseSequence);
            return sequence;
        }
    }
}
