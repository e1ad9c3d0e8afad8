// Stand-in for Alsanor's SBS backend client (Alsanor.Services.SBS): there is no backend, so the device is never authenticated
// and nothing syncs. The game uses SBS both as a class and as a namespace; here it is a class (files importing it need `using static`).
using Alsanor.Services.ConfigService;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.Identity;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.Payment;
using Promises;

namespace Alsanor.Services
{
    public static class SBS
    {
        static SbsConfigService configService;
        public static string EnvironmentId { get; private set; }
        public static string ApplicationVersion { get; private set; }

        public static void Init(string environmentId, bool useDeviceId, string applicationVersion)
        {
            EnvironmentId = environmentId;
            ApplicationVersion = applicationVersion;
            configService = null;
        }

        public static ISbsKeyValueStore KeyValueStore { get; } = new SbsKeyValueStore(() => Authentication.IsAuthenticated());
        public static SbsPaymentValidation PaymentValidation { get; } = new SbsPaymentValidation();
        public static IIdentityServiceIntegration IdentityServiceIntegration { get; } = new Integration();
        public static SbsConfigService GetConfigService() => configService ?? (configService = new SbsConfigService());

        public static class Authentication
        {
            static readonly SbsUserContext context = new SbsUserContext { device_id = Alsanor.DeviceInfo.DeviceId.uniqueIdentifier };
            public static bool IsAuthenticated() => false;
            public static SbsUserContext GetUserContext() => context;
            public static Promise<bool> AuthenticateAsync(int timeoutSeconds) => new Promise<bool>(new SbsNetworkingRequestFailedException("No SBS backend: not authenticated"));
        }

        class Integration : IIdentityServiceIntegration
        {
            public bool IsAuthenticated => Authentication.IsAuthenticated();
        }

        /// <summary>The game imports this as a namespace; nothing from it is used.</summary>
        public static class game_settings { public static class v0 { } }
    }
}
