/*
 * Sets up the application-wide injection context when the app starts. It binds description
 * configs, engines, services found in the scene, and injector-built singletons; most are marked
 * CrossContext so other contexts can resolve them. After the context starts, it injects the
 * objects that already exist (ApplicationRoot, the feature flags and the services holder). It then
 * initializes the services in a fixed order and launches ApplicationController.
 */
using DG.Tweening;
using strange.extensions.injector.api;
using UnityEngine;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class ApplicationContextBootstrap : ContextView
    {
        public CoroutineRunner coroutineRunner;
        public ApplicationRoot applicationRoot;
        public FeatureFlagsContainer featureFlagsContainer;
        public ApplicationServicesHolder applicationServicesHolder;

        [Header("Description configs")]
        public ResourceDescriptionConfig resourceDescriptions;
        public CoinsShopDescriptionsConfig coinsShopDescriptions;
        public BoostDescriptionConfig boostDescriptions;
        public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptions;
        public CharacterDescriptionsConfig characterDescriptionsConfig;

        [Header("Engines")]
        public TimerServiceEngine timerServiceEngine;
        public AudioEngine audioEngine;
        public BlockInputEngine blockInputEngine;
        public LocalNotificationServiceEngine localNotificationServiceEngine;

        private void Awake()
        {
            // Keeps this GameObject alive across the scene loads done by the Load commands, so the
            // bindings outlive each scene.
            DontDestroyOnLoad(this);

            // Bindings go straight onto the context's injectionBinder, so all of them exist before
            // context.Start runs below.
            var context = new ApplicationContext(this);
            var crossContextBinder = context.injectionBinder;

            crossContextBinder.Bind<IResourceDescriptionConfig>().ToValue(resourceDescriptions).CrossContext();
            crossContextBinder.Bind<ICoinsShopDescriptionsConfig>().ToValue(coinsShopDescriptions).CrossContext();
            crossContextBinder.Bind<IBoostDescriptionConfig>().ToValue(boostDescriptions).CrossContext();
            crossContextBinder.Bind<IDailyChallengeItemDescriptionsConfig>().ToValue(dailyChallengeItemDescriptions).CrossContext();
            crossContextBinder.Bind<ICharacterDescriptionsConfig>().ToValue(characterDescriptionsConfig).CrossContext();

            // The tracking service and similar services are components in already-loaded scenes;
            // FindObjectOfType returns null when no such component exists.
            ITrackingService trackingService = FindObjectOfType<TrackingService>();
            crossContextBinder.Bind<ITrackingService>().ToValue(trackingService).CrossContext();
            // Unlike its neighbours, this binding is not marked CrossContext.
            crossContextBinder.Bind<ApplicationTrackingParameterProvider>().ToSingleton();

            IFacebookService facebookService = FindObjectOfType<FacebookService>();
            crossContextBinder.Bind<IFacebookService>().ToValue(facebookService).CrossContext();

            IImageCacheService imageCacheService = FindObjectOfType<ImageCacheService>();
            crossContextBinder.Bind<IImageCacheService>().ToValue(imageCacheService).CrossContext();

            // The coroutine runner, application root, services holder and block-input engine are
            // bound without CrossContext.
            crossContextBinder.Bind<CoroutineRunner>().ToValue(coroutineRunner);
            crossContextBinder.Bind<ApplicationRoot>().ToValue(applicationRoot);

            // The FeatureFlags object inside the container is bound, not the container itself; it
            // is injected separately after Start.
            crossContextBinder.Bind<FeatureFlags>().ToValue(featureFlagsContainer.featureFlags).CrossContext();

            crossContextBinder.Bind<ApplicationServicesHolder>().ToValue(applicationServicesHolder);

            crossContextBinder.Bind<ITimerServiceEngine>().ToValue(timerServiceEngine).CrossContext();
            crossContextBinder.Bind<IAudioEngine>().ToValue(audioEngine).CrossContext();
            crossContextBinder.Bind<ILocalNotificationServiceEngine>().ToValue(localNotificationServiceEngine).CrossContext();
            crossContextBinder.Bind<IBlockInputEngine>().ToValue(blockInputEngine);
            // These are ToSingleton bindings: the injector builds one shared instance, and
            // LaunchApplication requests each one to call Init.
            crossContextBinder.Bind<ConfigService>().ToSingleton().CrossContext();
            crossContextBinder.Bind<LocalUserDataService>().ToSingleton().CrossContext();
            crossContextBinder.Bind<RemoteUserDataService>().ToSingleton().CrossContext();
            crossContextBinder.Bind<LocalCommandBucketService>().ToSingleton().CrossContext();
            crossContextBinder.Bind<RemoteCommandBucketService>().ToSingleton().CrossContext();
            crossContextBinder.Bind<ContentService>().ToSingleton().CrossContext();
            // UserSettingsService is constructed here directly, rather than found in the scene or
            // built by the injector.
            IUserSettingsService userSettingsService = new UserSettingsService();
            crossContextBinder.Bind<IUserSettingsService>().ToValue(userSettingsService).CrossContext();
            IPaymentService paymentService = FindObjectOfType<PaymentService>();
            crossContextBinder.Bind<IPaymentService>().ToValue(paymentService).CrossContext();
            crossContextBinder.Bind<PaymentServiceListener>().ToSingleton();
            IHelpshiftService helpshiftService = FindObjectOfType<HelpshiftService>();
            crossContextBinder.Bind<IHelpshiftService>().ToValue(helpshiftService).CrossContext();
            ISocialIdentityService socialIdentityService = FindObjectOfType<SocialIdentityService>();
            crossContextBinder.Bind<ISocialIdentityService>().ToValue(socialIdentityService).CrossContext();
            IVideoAdsService videoAdsService = FindObjectOfType<VideoAdsService>();
            crossContextBinder.Bind<IVideoAdsService>().ToValue(videoAdsService).CrossContext();

            // Start runs only after every binding is registered, so anything it resolves can find
            // them.
            context.Start();

            // These objects come from the scene rather than from the injector, so their [Inject]
            // members are filled here by hand. ApplicationServicesHolder depends on this for the
            // services that ApplicationController.Reset reads.
            crossContextBinder.injector.Inject(applicationRoot);
            crossContextBinder.injector.Inject(featureFlagsContainer.featureFlags);
            crossContextBinder.injector.Inject(applicationServicesHolder);
            // OnPostConstruct is called by hand after injection, because the injector did not
            // build ApplicationRoot.
            applicationRoot.OnPostConstruct();

            LaunchApplication(crossContextBinder);
        }

        /// <summary>
        /// Init order: config first, then user data and command buckets, content, and settings. The
        /// controller launches after that, and social identity and video ads are initialized after
        /// the controller's Launch call returns.
        /// </summary>
        private void LaunchApplication(ICrossContextInjectionBinder injectionBinder)
        {
            injectionBinder.GetInstance<ConfigService>().Init();
            injectionBinder.GetInstance<LocalUserDataService>().Init();
            injectionBinder.GetInstance<RemoteUserDataService>().Init();
            injectionBinder.GetInstance<LocalCommandBucketService>().Init();
            injectionBinder.GetInstance<RemoteCommandBucketService>().Init();
            injectionBinder.GetInstance<ContentService>().Init();
            injectionBinder.GetInstance<IUserSettingsService>().Init();
            injectionBinder.GetInstance<ApplicationController>().Launch();
            injectionBinder.GetInstance<ISocialIdentityService>().Initialize();
            injectionBinder.GetInstance<IVideoAdsService>().Init();
            // The session start is recorded and saved only after all launch calls have been made.
            LocalHistory.Instance.OnStartSession();
            LocalHistory.Save();
        }
    
    }
}
