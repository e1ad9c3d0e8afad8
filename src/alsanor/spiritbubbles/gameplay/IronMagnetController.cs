/*
 * Removes a magnet when the bottom sensor reports it. The controller listens from construction
 * until deconstruction; each trigger starts the magnet's destruction in the engine and removes its
 * data from the model.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class IronMagnetController : BaseController
    {
        [Inject]
        public IronMagnetModel _ironMagnetModel { private get; set; }

        [Inject]
        public ILevelBottomSensorEngine _levelBottomSensorEngine { private get; set; }

        [Inject]
        public IIronMagnetEngine _ironMagnetEngine { private get; set; }

        protected override void OnPostConstruct()
        {
            _levelBottomSensorEngine.IronMagnetTriggerSignal.AddListener(HandleIronMagnetTrigger);
        }

        protected override void OnDeconstruct()
        {
            _levelBottomSensorEngine.IronMagnetTriggerSignal.RemoveListener(HandleIronMagnetTrigger);
        }

        void HandleIronMagnetTrigger(IronMagnetData data)
        {
            // The engine starts the fade and destruction while the data is removed from the model
            // immediately, so the magnet stops being toggled.
            _ironMagnetEngine.DestroyMagnet(data);
            _ironMagnetModel.ironMagnets.Remove(data);
        }
    }
}
