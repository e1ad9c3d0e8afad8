/*
 * Wires the gameplay scene into its injection context when the component wakes. It creates the
 * context and binds the scene root, the coroutine runner and each engine component under its
 * interface. It then starts the context, fills the holder of reusable commands and injects the
 * root. The root, runner and engines are public fields, read as they stand when OnAwake runs.
 */
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayContextBootstrap : ChildContextBootstrap {
        public GameplayRoot gameplayRoot;
        public CoroutineRunner coroutineRunner;

        /// <summary>
        /// Each engine field is bound below as the value of its matching interface, so injecting
        /// that interface yields this exact component.
        /// </summary>
        [Header("Engines")]
        public GameplayInputEngine gameplayInputEngine;
        public GameplayCameraEngine gameplayCameraEngine;
        public BlockInputEngine blockInputEngine;
        public BombRushButtonEngine bombRushButtonEngine;
        public BouncersEngine bouncersEngine;
        public BubblesEngine bubblesEngine;
        public GridNodeOnScreenSensorEngine gridNodeOnScreenSensorEngine;
        public CameraShakeEngine cameraShakeEngine;
        public CannonEngine cannonEngine;
        public CauldronsEngine cauldronsEngine;
        public CompanionEngine companionEngine;
        public FireballCannonEngine fireballCannonEngine;
        public FireballProjectileEngine fireballProjectileEngine;
        public FireObjectiveEngine fireObjectiveEngine;
        public GameplayStoryElementEngine gameplayStoryElementEngine;
        public GridNodeEngine gridNodeEngine;
        public HingesEngine hingesEngine;
        public IronBubbleEngine ironBubbleEngine;
        public IronMagnetEngine ironMagnetEngine;
        public LevelBackgroundEngine levelBackgroundEngine;
        public LevelBottomSensorEngine levelBottomSensorEngine;
        public LevelScrollEngine levelScrollEngine;
        public LiftingBalloonEngine liftingBalloonEngine;
        public MineCartObjectiveEngine mineCartObjectiveEngine;
        public MovingElementsSensorEngine movingElementsSensorEngine;
        public ObjectiveCollectibleEngine objectiveCollectibleEngine;
        public ObjectiveBalloonEngine objectiveBalloonEngine;
        public OverlayEffectsEngine overlayEffectsEngine;
        public PigeonHouseEngine pigeonHouseEngine;
        public PowerUpsEngine powerUpsEngine;
        public RopesEngine ropesEngine;
        public ScoreEffectsEngine scoreEffectsEngine;
        public ScrollingOverlayEffectsEngine ScrollingOverlayEffectsEngine;
        public ShardsEngine shardsEngine;
        public SpikesEngine spikesEngine;
        public TapTargetOverlayEngine tapTargetOverlayEngine;
        public TurbineEngine turbineEngine;
        public UpdateEngine updateEngine;

        /// <summary>
        /// Kept from the context so that BindEngines and Bind can reach it once OnAwake has created
        /// the context.
        /// </summary>
        private IInjectionBinder _injectionBinder;

        protected override void OnAwake() {
            var context = new GameplayContext(this);
            this.context = context;
            _injectionBinder = context.injectionBinder;
            // Scene objects and engines are bound before context.Start, so they already resolve
            // when the context starts up.
            _injectionBinder.Bind<GameplayRoot>().To(gameplayRoot);
            _injectionBinder.Bind<CoroutineRunner>().ToValue(coroutineRunner);
            BindEngines();
            
            // The command holder is bound before Start but filled only afterwards; its properties
            // stay null until Init runs.
            var noAllocCommands = new GameplayNoAllocCommands();
            _injectionBinder.Bind<GameplayNoAllocCommands>().ToValue(noAllocCommands);

            context.Start();

            // Init injects every command it creates, so it is called after Start, when the
            // context's mappings are in place.
            noAllocCommands.Init(_injectionBinder.injector);

            // The root is injected by hand and then told that construction is done, so
            // OnPostConstruct sees its injected members; this comes last, after every binding
            // exists.
            _injectionBinder.injector.Inject(gameplayRoot);
            gameplayRoot.OnPostConstruct();
        }

        /// <summary>
        /// Each line ties a scene engine to the interface that commands inject; an engine left out
        /// here cannot be injected through its interface.
        /// </summary>
        private void BindEngines() {
            Bind<IGameplayInputEngine>(gameplayInputEngine);
            Bind<IGameplayCameraEngine>(gameplayCameraEngine);
            Bind<IBlockInputEngine>(blockInputEngine);
            Bind<IBombRushButtonEngine>(bombRushButtonEngine);
            Bind<IBouncersEngine>(bouncersEngine);
            Bind<IBubblesEngine>(bubblesEngine);
            Bind<IGridNodeOnScreenSensorEngine>(gridNodeOnScreenSensorEngine);
            Bind<ICameraShakeEngine>(cameraShakeEngine);
            Bind<ICannonEngine>(cannonEngine);
            Bind<ICauldronsEngine>(cauldronsEngine);
            Bind<ICompanionEngine>(companionEngine);
            Bind<IFireballCannonEngine>(fireballCannonEngine);
            Bind<IFireballProjectileEngine>(fireballProjectileEngine);
            Bind<IFireObjectiveEngine>(fireObjectiveEngine);
            Bind<IGameplayStoryElementEngine>(gameplayStoryElementEngine);
            Bind<IGridNodeEngine>(gridNodeEngine);
            Bind<IHingesEngine>(hingesEngine);
            Bind<IIronBubbleEngine>(ironBubbleEngine);
            Bind<IIronMagnetEngine>(ironMagnetEngine);
            Bind<ILevelBackgroundEngine>(levelBackgroundEngine);
            Bind<ILevelBottomSensorEngine>(levelBottomSensorEngine);
            Bind<ILevelScrollEngine>(levelScrollEngine);
            Bind<ILiftingBalloonEngine>(liftingBalloonEngine);
            Bind<IMineCartObjectiveEngine>(mineCartObjectiveEngine);
            Bind<IMovingElementsSensorEngine>(movingElementsSensorEngine);
            Bind<IObjectiveCollectibleEngine>(objectiveCollectibleEngine);
            Bind<IObjectiveBalloonEngine>(objectiveBalloonEngine);
            Bind<IOverlayEffectsEngine>(overlayEffectsEngine);
            Bind<IPigeonHouseEngine>(pigeonHouseEngine);            
            Bind<IPowerUpsEngine>(powerUpsEngine);
            Bind<IRopesEngine>(ropesEngine);
            Bind<IScoreEffectsEngine>(scoreEffectsEngine);
            Bind<IScrollingOverlayEffectsEngine>(ScrollingOverlayEffectsEngine);
            Bind<IShardsEngine>(shardsEngine);
            Bind<ISpikesEngine>(spikesEngine);
            Bind<ITapTargetOverlayEngine>(tapTargetOverlayEngine);
            Bind<ITurbineEngine>(turbineEngine);
            Bind<IUpdateEngine>(updateEngine);
        }

        /// <summary>
        /// ToValue binds the given instance itself, so every request for T receives this same
        /// object rather than a new one.
        /// </summary>
        private void Bind<T>(T view) {
            _injectionBinder.Bind<T>().ToValue(view);
        }
    }
}
