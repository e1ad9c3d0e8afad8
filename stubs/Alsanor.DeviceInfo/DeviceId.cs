// Stand-in for Alsanor.DeviceInfo: the device's identifier (one fixed device; settable for tests).
namespace Alsanor.DeviceInfo
{
    public static class DeviceId
    {
        public static string uniqueIdentifier { get; set; } = "standin-device-0001";
    }
}

namespace Alsanor.DeviceInfo
{
    /// <summary>The app bundle's identity, as the device reports it.</summary>
    public static class Bundle
    {
        public static string identifier { get; set; } = "com.alsanor.spiritbubbles";
        public static string version { get; set; } = "1.0.0";
    }
}
