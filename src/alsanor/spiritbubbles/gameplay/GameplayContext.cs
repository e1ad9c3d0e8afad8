/*
 * Sets up the gameplay dependency-injection context. It supplies the list of gameplay controllers
 * and maps the gameplay signals, models and shared helpers as singletons. The bootstrap component
 * creates this context, binds scene objects and engines on it, and then starts it.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class  GameplayContext : BaseControllerContext {
        public GameplayContext(ContextView contextView) : base(contextView) {}

        /// <summary>
        /// Builds a fresh list of twenty controllers on each call, in a fixed order; a new
        /// controller takes part only once it is added to this list.
        /// </summary>
        protected override List<BaseController> CreateControllers() {
            var controllers = new List<BaseController>();
            controllers.Add(new BouncerController());
            controllers.Add(new BubblesController());
            controllers.Add(new CannonController());
            controllers.Add(new CauldronController());
            controllers.Add(new CollisionController());
            controllers.Add(new CompanionController());
            controllers.Add(new FireObjectiveController());
            controllers.Add(new IronMagnetController());
            controllers.Add(new MineCartObjectiveController());
            controllers.Add(new GameplayUIController());
            controllers.Add(new GatheredResourcesController());
            controllers.Add(new LevelBottomSensorController());
            controllers.Add(new LevelScrollController());
            controllers.Add(new ObjectiveController());
            controllers.Add(new ObjectiveBalloonController());
            controllers.Add(new PigeonHouseController());
            controllers.Add(new PowerUpsController());
            controllers.Add(new PhysicsCullingController());
            controllers.Add(new ShardsController());
            controllers.Add(new SpikesController());
            return controllers;
        }

        /// <summary>
        /// Calls the base mappings first, then binds each type with ToSingleton. Every injection
        /// point in this context therefore shares one instance, which is how commands, controllers
        /// and engines see the same models and signals.
        /// </summary>
        protected override void mapBindings() {
            base.mapBindings();

            injectionBinder.Bind<GameplaySignals>().ToSingleton();
            injectionBinder.Bind<GameplayUISignals>().ToSingleton();

            injectionBinder.Bind<BubbleColorModel>().ToSingleton();
            injectionBinder.Bind<CannonModel>().ToSingleton();
            injectionBinder.Bind<CompanionModel>().ToSingleton();
            injectionBinder.Bind<FireObjectiveModel>().ToSingleton();
            injectionBinder.Bind<GameplayStateModel>().ToSingleton();
            injectionBinder.Bind<GameStatisticsModel>().ToSingleton();
            injectionBinder.Bind<GatheredResourcesModel>().ToSingleton();
            injectionBinder.Bind<IronMagnetModel>().ToSingleton();
            injectionBinder.Bind<LevelModel>().ToSingleton();
            injectionBinder.Bind<LevelScrollModel>().ToSingleton();
            injectionBinder.Bind<LogicModel>().ToSingleton();
            injectionBinder.Bind<MineCartObjectiveModel>().ToSingleton();
            injectionBinder.Bind<ModalDialogModel>().ToSingleton();
            injectionBinder.Bind<ObjectiveBalloonModel>().ToSingleton();
            injectionBinder.Bind<ObjectivesModel>().ToSingleton();
            injectionBinder.Bind<PauseModel>().ToSingleton();
            injectionBinder.Bind<PigeonHouseModel>().ToSingleton();
            injectionBinder.Bind<PhysicsCullingModel>().ToSingleton();
            injectionBinder.Bind<ScoreModel>().ToSingleton();
            injectionBinder.Bind<ShardsModel>().ToSingleton();
            injectionBinder.Bind<StateModel>().ToSingleton();

            injectionBinder.Bind<AuxEnginesHolder>().ToSingleton();

            // The node set pool is bound once per context, so its pooled sets are shared by
            // everything that injects it.
            injectionBinder.Bind<GridNodeHashSetPool>().ToSingleton();
        }
    }
}
