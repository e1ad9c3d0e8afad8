/*
 * Keeps one long-lived instance of each frequently run gameplay command, so callers reuse it
 * instead of allocating a command per call. Init reflects over the holder's public instance
 * properties and creates one object per property type. It injects each object and stores it
 * through the property's private setter. Until Init runs, every property is null. The bootstrap
 * binds the holder and calls Init after starting the context.
 */
using System.Reflection;
using strange.extensions.injector.api;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.gameplay
{
    /// <summary>
    /// Empty abstract base; its protected constructor means only subclasses can be created.
    /// </summary>
    public abstract class BaseNoAllocCommand
    {
        protected BaseNoAllocCommand()
        {
        }
    }

    /// <summary>
    /// To be used with commands that won't generate memory garbage. (good for Update, FixedUpdate and other high frequency commands)
    /// </summary>
    public class GameplayNoAllocCommands 
    {
        public GameplayNoAllocCommands()
        {
        }

        /// <summary>
        /// Init fills every public instance property here, so a new property needs a type with a
        /// public parameterless constructor and a setter, or Init will throw.
        /// </summary>
        public BeginGameplayStateChangeCommand BeginGameplayStateChangeCommand { get; private set; }
        public EndGameplayStateChangeCommand EndGameplayStateChangeCommand { get; private set; }
        public ExplodeGridNodesCommand ExplodeGridNodesCommand { get; private set; }
        public PlayDelayedExplosionAndSpawnShardsCommand PlayDelayedExplosionAndSpawnShardsCommand { get; private set; }
        public PlayIronBubbleExplosionCommand PlayIronBubbleExplosionCommand { get; private set; }
        public RemoveGridNodesCommand RemoveGridNodesCommand { get; private set; }
        public DropGridNodesCommand DropGridNodesCommand { get; private set; }
        public CollectObjectiveCollectiblesCommand CollectObjectiveCollectiblesCommand { get; private set; }
        public UpdateScoreCommand UpdateScoreCommand { get; private set; }
        public DestroyConnectedLiftingBalloonsCommand DestroyConnectedLiftingBalloonsCommand { get; private set; }
        public DropUnhingedGridNodesCommand DropUnhingedGridNodesCommand { get; private set; }
        public SpawnShardsCommand SpawnShardsCommand { get; private set; }
        public AddPauseStateCommand AddPauseStateCommand { get; private set; }
        public RemovePauseStateCommand RemovePauseStateCommand { get; private set; }
        public ActivatePowerUpsCommand ActivatePowerUpsCommand { get; private set; }
        public IncrementScoreComboCommand IncrementScoreComboCommand { get; private set; }
        public AttachBubbleToGridIfFallingCommand AttachBubbleToGridIfFallingCommand { get; private set; }
        public ReduceShotBubbleCollisionsCounterCommand ReduceShotBubbleCollisionsCounterCommand { get; private set; }
        public ReduceShotBubbleHealthCommand ReduceShotBubbleHealthCommand { get; private set; }
        public ResolveJumpingBombOnCollisionCommand ResolveJumpingBombOnCollisionCommand { get; private set; }
        public SnapAfterPreCollisionCommand SnapAfterPreCollisionCommand { get; private set; }
        public ResolveGridExplosionCommand ResolveGridExplosionCommand { get; private set; }
        public ShootBubbleCommand ShootBubbleCommand { get; private set; }
        public UpdateScoreOnShotCommand UpdateScoreOnShotCommand { get; private set; }
        public LoadCannonCommand LoadCannonCommand { get; private set; }
        public DestroyLiftingBalloonCommand DestroyLiftingBalloonCommand { get; private set; }
        public DestroyHingesCommand DestroyHingesCommand { get; private set; }
        public DestroyTurbinesCommand DestroyTurbinesCommand { get; private set; }
        public UnclogTurbineCommand UnclogTurbineCommand { get; private set; }
        public CreateConnectionsCommand CreateConnectionsCommand { get; private set; }
        public PlaySoundCommand PlaySoundCommand { get; private set; }
        public StopSoundCommand StopSoundCommand { get; private set; }
        public PlayGridNodesExplosionSound PlayGridNodesExplosionSound { get; private set; }
        public UpdateGatheredResourcesCommand UpdateGatheredResourcesCommand { get; private set; }
        public CalculateGatheredResourcesCommand CalculateGatheredResourcesCommand { get; private set; }
        public UpdateObjectiveBalloonProgressCommand UpdateObjectiveBalloonProgressCommand { get; private set; }

        public void Init(IInjector injector) {
            // Public instance properties only, which covers every command property below.
            var myProperties = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var myProperty in myProperties) {
                // Each command is created and injected before it is stored, so a property never
                // holds an uninjected command; calling Init again replaces every instance with a
                // new one.
                object newCommand = System.Activator.CreateInstance(myProperty.PropertyType);
                injector.Inject(newCommand);
                // GetSetMethod(true) also returns the private setter, which a public-only lookup
                // would not find.
                myProperty.GetSetMethod(true).Invoke(this, new[] {newCommand});
            }
        }
    }
}
