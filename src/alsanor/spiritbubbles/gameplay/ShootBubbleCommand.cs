using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.city;
using System.Collections.Generic;
using System.Diagnostics;

namespace alsanor.spiritbubbles.gameplay
{
    public class ShootBubbleCommand : BaseNoAllocCommand
    {
        private const int INITIAL_SHOT_HEALTH = 30;
        private const float MIN_FALLING_TIME_LEFT = 0.5f;
        private const float MAX_FALLING_TIME_LEFT = 1.5f;

        private static Dictionary<int, Dictionary<string, FunnelStep>> FUNNEL_STEPS;
        static ShootBubbleCommand() {
            FUNNEL_STEPS = new Dictionary<int, Dictionary<string, FunnelStep>>();
            FUNNEL_STEPS[1] = new Dictionary<string, FunnelStep> {
                { "001-001-001", FunnelStep.level1_first_shot },
                { "001-001-002", FunnelStep.level2_first_shot },
            };
            FUNNEL_STEPS[2] = new Dictionary<string, FunnelStep> {
                { "001-001-001", FunnelStep.level1_second_shot },
                { "001-001-002", FunnelStep.level2_second_shot },
            };
            FUNNEL_STEPS[3] = new Dictionary<string, FunnelStep> {
                { "001-001-001", FunnelStep.level1_third_shot },
                { "001-001-002", FunnelStep.level2_third_shot },
            };
        }

        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        [Inject]
        public LevelModel _levelModel { private get; set; }

        [Inject]
        public CannonModel _cannonModel { private get; set; }

        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        [Inject]
        public ICannonEngine _cannonEngine { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        public void Execute(CannonEngine.ShootBubbleVO shootBubbleVO)
        {
            CannonBubbleData loadedBubble = _cannonModel.CurrentBubble;
            BubbleData shotBubble = CreateShotBubble(shootBubbleVO, loadedBubble);
            _levelModel.gridNodeList.Add(shotBubble.GridNodeData);

            _cannonModel.CurrentBubble.isShot = true;
            _cannonModel.shotsLeft--;
            _cannonModel.shotsFired++;

            if (shootBubbleVO.isFireworkBubble == false) {
#if SPIRIT_BUBBLES_CI
                CI_AddShotIfInfiniteShots();
#endif
            }

            _bubblesEngine.ShootBubble(shotBubble, shootBubbleVO.angle, shootBubbleVO.startPosition);
            _cannonEngine.RemoveCurrentBubble(loadedBubble);

            _gameplayStateModel.isDirty = true;

            PlaySoundCommand.Data soundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.CANNON_SHOT,
                                                                                    UnityEngine.Random.Range(1.1f, 1.3f), 
                                                                                    variations: Sounds.Gameplay.CANNON_SHOT_VARIATIONS);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);

            TrackFunnel();

        }

        private static BubbleData CreateShotBubble(CannonEngine.ShootBubbleVO shootBubbleVO, CannonBubbleData loadedBubble) {
            BubbleData shotBubble = new BubbleData {
                color = loadedBubble.color
            };
            if (shootBubbleVO.isFireworkBubble) {
                shotBubble.isFireworkBubble = true;
                shotBubble.state = BubbleState.Falling;
                shotBubble.fallingTimeLeft = UnityEngine.Random.Range(MIN_FALLING_TIME_LEFT, MAX_FALLING_TIME_LEFT);
                shotBubble.GridNodeData.isDropped = true;
            } else {
                shotBubble.state = BubbleState.Shot;
                shotBubble.shotHealth = INITIAL_SHOT_HEALTH;
            }
            shotBubble.predictedBouncesCounter = shootBubbleVO.predictedBouncesCount;
            return shotBubble;
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_AddShotIfInfiniteShots() {
            if (DebugOptions.Instance.infiniteShots) {
                _cannonModel.shotsLeft++;
            }
        }

        private void TrackFunnel() {
            TierPath tierPath = _levelModel.gameplayParameters.tierPath;
            int shotNumber = _cannonModel.shotsFired;
            if (tierPath.IsValid() && tierPath.tier == 1 && FUNNEL_STEPS.ContainsKey(shotNumber)) {
                var pathToStepMap = FUNNEL_STEPS[shotNumber];
                string nodeId = tierPath.nodePath.ToString();
                if (pathToStepMap.ContainsKey(nodeId)) {
                    FunnelStep funnelStep = pathToStepMap[nodeId];
                    _commandFactory.Get<TrackFunnelCommand>().Execute(funnelStep);
                }
            }
        }

    }
}
