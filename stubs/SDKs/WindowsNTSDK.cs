// Stand-in for the client's Windows service SDK (Ixvevo.Bridge.Client.SDKs.WindowsNTSDK): a
// service is known when its key HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\<name>
// exists in the registry stand-in; its start mode and its stopped state are recorded there.
namespace Ixvevo.Bridge.Client.SDKs.WindowsNTSDK
{
    using System.IO;
    using System.Threading.Tasks;
    using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK;
    using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.Enums;

    /// <summary>Windows service calls.</summary>
    public static class WindowsNTHelper
    {
        private const string ServicesKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\";

        /// <summary>The state value of a stopped service (SERVICE_STOPPED).</summary>
        private const int ServiceStopped = 1;

        /// <summary>Stores the mode as the service's Start value; false for an unknown service.</summary>
        public static Task<bool> SetNTServiceStartupTypeAsync(string serviceName, ulong startMode)
        {
            return WriteServiceValueAsync(serviceName, "Start", startMode);
        }

        /// <summary>Records the service stopped as its State value; false for an unknown service.</summary>
        public static Task<bool> StopNTServiceAsync(string serviceName)
        {
            return WriteServiceValueAsync(serviceName, "State", ServiceStopped);
        }

        private static async Task<bool> WriteServiceValueAsync(string serviceName, string valueName, object value)
        {
            return Directory.Exists(WindowsRegistryHelper.KeyFolder(ServicesKey + serviceName))
                && await WindowsRegistryHelper.WriteRegistryValueAsync(ServicesKey + serviceName, valueName, RegistryValueDataTypes.RegDword, value);
        }
    }
}
