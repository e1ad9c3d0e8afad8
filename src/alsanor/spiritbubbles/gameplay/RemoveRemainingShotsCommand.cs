/*
 * CI_Execute sets the shot count to 2 and updates its display. Because of Conditional, calls to it
 * are compiled away unless SPIRIT_BUBBLES_CI is defined.
 */
using alsanor.spiritbubbles.foundation;
using System.Diagnostics;

namespace alsanor.spiritbubbles.gameplay {

    public class RemoveRemainingShotsCommand : BaseCommand {

        [Inject]
        public CannonModel _cannonModel { private get; set; }

        [Inject]
        public ICannonEngine _cannonEngine { private get; set; }

        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_Execute() {
            _cannonModel.shotsLeft = 2;
            _cannonEngine.SetShotsLeftDisplay(_cannonModel.shotsLeft);
        }
    }
}
