/*
 * Shows a named tutorial when its logic receiver dispatches, optionally after a delay. The work
 * runs as a coroutine on the injected runner. With a positive delay, input stays locked for that
 * long and is then unlocked with the same token before the show command runs.
 */
using System.Collections;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class TutorialLogicBlock
    {
        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public IBlockInputEngine _blockInputEngine { private get; set; }

        private LogicReceiver _receiver;
        private float _delay;

        public TutorialName TutorialName { get; private set; }

        public void Setup(TutorialLogicConfig config, LogicLineDeserializer deserializer)
        {
            TutorialName = config.tutorialName;
            _delay = config.delay;

            _receiver = deserializer.ResolveReceiverLines(config.receiverRef);
            _receiver.onTriggered.AddListener(HandleReceiverTriggered);
        }

        private void HandleReceiverTriggered()
        {
            _coroutineRunner.StartRoutine(Run());
        }

        private IEnumerator Run()
        {
            if (_delay > 0)
            {
                var token = _blockInputEngine.LockInput(nameof(TutorialLogicBlock));
                // A real-time wait, so the delay is not scaled by Time.timeScale. A delay of zero
                // or less skips locking.
                yield return new WaitForSecondsRealtime(_delay);
                _blockInputEngine.UnlockInput(token);
            }

            _commandFactory.Get<ShowTutorialCommand>().Execute(TutorialName);
        }
    }
}
