/*
 * Plays the objective-complete sequence. It loads the ceremonial scene additively, waits half a
 * second, shows the message, waits one second and starts the ceremonial. It then runs the
 * fireworks to completion and only then hides the message.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ShowObjectiveCompleteAnimationCommand : AsyncCommand {
        [Inject]public CommandFactory _commandFactory { private get; set; }

        protected override IEnumerator Run() {
            yield return _commandFactory.Get<LoadSceneAdditiveCommand<CeremonialYouWonRoot>>().ExecuteAsync();
            // Fetched only after the additive load has finished, so the root exists.
            var ceremonialYouWonRoot = SceneRoot.GetInstance<CeremonialYouWonRoot>();

            yield return new WaitForSeconds(0.5f);
            ceremonialYouWonRoot.ShowObjectiveComplete();
            yield return new WaitForSeconds(1f);
            ceremonialYouWonRoot.PlayCeremonial();
            //Fireworks 
            yield return _commandFactory.Get<FireworksCommand>().ExecuteAsync();

            ceremonialYouWonRoot.HideObjectiveComplete();
        }
    }
}
