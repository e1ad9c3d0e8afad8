// Stand-in for outside libraries whose namespaces the game imports without using anything from them
// (Substance, Trampoline, AlsanorCore, ImmutableCollections and a few Alsanor ones): one empty marker each,
// plus Substance.Game.Void, which some files alias.
namespace Substance.Game { public struct Void { } }
namespace Substance.Collections.Immutable { public static class ImmutableNamespace { } }
namespace Trampoline.i18n { public static class I18nNamespace { } }
namespace AlsanorCore { public static class AlsanorCoreNamespace { } }
namespace ImmutableCollections { public static class ImmutableCollectionsNamespace { } }
namespace Alsanor.SignalAlsanor.Patterns { public static class PatternsNamespace { } }
namespace Alsanor.Wagas.Lambda { public static class WagasLambdaNamespace { } }
namespace Alsanor.Sso { public static class SsoNamespace { } }
namespace Fabric { public static class FabricNamespace { } }
namespace Alsanor.Collection { public static class CollectionNamespace { } }
namespace Alsanor.Localization.LanguageDetection { public static class LanguageDetectionNamespace { } }
namespace Alsanor.CoreServices.Identity { public static class IdentityNamespace { } }
namespace Alsanor.CoreServices.Serializer { public static class SerializerNamespace { } }
