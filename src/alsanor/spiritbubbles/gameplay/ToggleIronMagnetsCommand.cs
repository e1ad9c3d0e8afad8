/*
 * Flips every magnet in the model between On and Off and leaves any other state, such as AlwaysOn,
 * unchanged. After each flip it may play a sound, then asks the engine to refresh the magnet's
 * visuals and whether it counts as active. Sound plays only for magnets that have reached the
 * visible screen. An opening magnet also gets a trailing tail sound after its mechanical sound.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ToggleIronMagnetsCommand : BaseCommand
    {
        [Inject]
        public IronMagnetModel _ironMagnetModel { private get; set; }

        [Inject]
        public IIronMagnetEngine _ironMagnetEngine { private get; set; }

        [Inject]
        public ILevelScrollEngine _levelScrollEngine { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        public void Execute()
        {
            foreach(var ironMagnet in _ironMagnetModel.ironMagnets)
            {
                ToggleIronMagnet(ironMagnet);
            }
        }

        void ToggleIronMagnet(IronMagnetData ironMagnetData)
        {
            // Only On and Off swap; any other state keeps its value, but it is still passed to
            // MakeSound and UpdateMagnet.
            if (ironMagnetData.state == config.IronMagnetState.On)
            {
                ironMagnetData.state = config.IronMagnetState.Off;
            }
            else if (ironMagnetData.state == config.IronMagnetState.Off)
            {
                ironMagnetData.state = config.IronMagnetState.On;
            }

            // The sound is chosen from the new state, so this call must come after the toggle.
            MakeSound(ironMagnetData);
            _ironMagnetEngine.UpdateMagnet(ironMagnetData);
        }

        void MakeSound(IronMagnetData ironMagnetData)
        {
            if(ironMagnetData.state == config.IronMagnetState.AlwaysOn)
            {
                return;
            }

            float magnetY = _ironMagnetEngine.GetMagnetY(ironMagnetData);
            // Example: a magnet at y 12 with radius 1 gives 11, so it is treated as on screen once
            // the screen top is at 11 or higher.
            float magnetTopPoint = magnetY - ironMagnetData.radius;

            bool magnetPositionIsOnScreen = _levelScrollEngine.GetCurrentScreenTopY() >= magnetTopPoint;

            if(magnetPositionIsOnScreen)
            {
                bool magnetIsActive = ironMagnetData.state == config.IronMagnetState.On;

                // A closing magnet plays the close sound and an opening one plays the open sound.
                // Random values from 0.6–1 and 0.9–1 vary each play.
                var mechanicalSoundData = new PlaySoundCommand.Data().ConfigureAsSFX(!magnetIsActive ?
                    Sounds.Gameplay.IRON_ATTRACTOR_CLOSE : Sounds.Gameplay.IRON_ATTRACTOR_OPEN,
                    UnityEngine.Random.Range(0.6f, 1f), UnityEngine.Random.Range(0.9f, 1f));

                _gameplayNoAllocCommands.PlaySoundCommand.Execute(mechanicalSoundData);

                // Only an opening magnet adds the tail sound, at a fixed value of 1.0.
                if (magnetIsActive)
                {
                    var tailSoundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.IRON_ATTRACTOR_OPEN_TAIL, 1.0f);
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(tailSoundData);
                }
            }
        }
    }
}
