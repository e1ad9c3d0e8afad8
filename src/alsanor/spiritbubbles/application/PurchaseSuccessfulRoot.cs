/*
 * A modal success notice that closes itself. After the base open animation, an appended timeline
 * plays the coin purchase sound at once and calls Dismiss 1.5 seconds later.
 */
using UnityEngine;
using DG.Tweening;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application {
    public class PurchaseSuccessfulRoot : AnimatedModalSceneRoot {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public PurchaseSuccessfulRoot() : base() {

        }

        protected override Sequence CreateOpenSequence() {
            Sequence animationSequence = base.CreateOpenSequence();
            Sequence purchaseTimingSequence = DOTween.Sequence();
            purchaseTimingSequence.InsertCallback(0f, () => _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.PURCHASE_COINS));
            purchaseTimingSequence.InsertCallback(1.5f, () =>  {
                Dismiss();
            });
            // Append places this timeline after the base animation, so its 0 s and 1.5 s marks
            // count from the end of opening.
            animationSequence.Append(purchaseTimingSequence);
            return animationSequence;
        }

    }
}
