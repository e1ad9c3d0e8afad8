/*
 * A modal failure notice whose only wired action is the dismiss button. HandleBackButton is
 * overridden to return false.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application {
    public class PurchaseFailedRoot : AnimatedModalSceneRoot {
        public Button dismissButton;

        public PurchaseFailedRoot() : base() {

        }

        public override void OnPostConstruct() {
            dismissButton.AddClickListener(Dismiss);
        }

        protected override bool HandleBackButton() {
            return false;
        }
    }
}
