/*
 * Builds the screen-list context when the scene wakes. It binds the scene's coroutine runner,
 * input blocker and description configs, plus mock models and mock engines. All bindings are made
 * before context.Start. The root is registered, injected and post-constructed only after Start.
 */
using UnityEngine;
using strange.extensions.injector.api;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.listofscreens
{
    public class ListOfScreensContextBootstrap : ChildContextBootstrap
    {
        public CoroutineRunner coroutineRunner;
        public BlockInputEngine blockInputEngine;
        public ListOfScreensRoot root;

        [Header("Description configs")]
        public FactoryDescriptionConfig factoryDescriptions;
        public BuilderDescriptionsConfig builderDescriptions;

        private IInjectionBinder _injectionBinder;

        protected override void OnAwake()
        {
            context = new ListOfScreensContext(this);
            _injectionBinder = context.injectionBinder;

            _injectionBinder.Bind<CoroutineRunner>().ToValue(coroutineRunner);

            BindMockModels();

            _injectionBinder.Bind<IFactoryDescriptionConfig>().ToValue(factoryDescriptions);
            _injectionBinder.Bind<IBuilderDescriptionsConfig>().ToValue(builderDescriptions);

            BindEngines();

            context.Start();

            // The root already exists in the scene, so it is bound to that instance and injected
            // by hand rather than created by the injector. OnPostConstruct is then called
            // explicitly because it uses the injected members.
            _injectionBinder.Bind<ListOfScreensRoot>().To(root);
            _injectionBinder.injector.Inject(root);
            root.OnPostConstruct();
        }
        
        private void BindEngines()
        {
            _injectionBinder.Bind<IBlockInputEngine>().ToValue(blockInputEngine);
            _injectionBinder.Bind<ICityEngine>().ToValue(new MockCityEngine());

            var auxEngines = new AuxEnginesHolder
            {
                flyingIconOverlayEngine = new MockFlyingIconOverlayEngine(),
                resourceBarEngine = new MockResourceBarEngine()
            };
            _injectionBinder.Bind<AuxEnginesHolder>().ToValue(auxEngines);

            _injectionBinder.Bind<IBuildingSpriteHelper>().ToValue(new MockBuildingSpriteHelper());
        }

        private void BindMockModels()
        {
            var mockCityModel = new MockCityModel();
            _injectionBinder.Bind<MockCityModel>().ToValue(mockCityModel);
            // One mock instance is bound as both MockCityModel and CityModel. Setup calls the root
            // makes on it therefore change what every CityModel consumer receives.
            _injectionBinder.Bind<CityModel>().ToValue(mockCityModel);

            _injectionBinder.Bind<CityTutorialsModel>().ToSingleton();
            // GetInstance creates the singleton now, so the flag is set on the same instance that
            // later injections receive.
            _injectionBinder.GetInstance<CityTutorialsModel>().isTutorialRunning = true;
        }
    }
}
