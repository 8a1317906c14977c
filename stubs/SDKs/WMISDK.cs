// Stand-in for the client's WMI SDK (Ixvevo.Bridge.Client.SDKs.WMISDK): answers the one query
// that this module makes, Win32_ComputerSystem.UserName, from this machine's environment.
namespace Ixvevo.Bridge.Client.SDKs.WMISDK
{
    using System;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;

    /// <summary>WMI queries.</summary>
    public static class WMIHelper
    {
        /// <summary>The property's values over the class's instances, as a JSON array.</summary>
        public static Task<T> GetWmiPropertyMultiValuesAsync<T>(string property, string wmiClass, string condition, string namespaceWMI)
        {
            if (string.Equals(wmiClass, "Win32_ComputerSystem", StringComparison.OrdinalIgnoreCase)
                && string.Equals(property, "UserName", StringComparison.OrdinalIgnoreCase))
            {
                return Task.FromResult(new JArray(Environment.UserDomainName + "\\" + Environment.UserName).ToObject<T>());
            }
            throw new NotSupportedException(wmiClass + "." + property + " is not answered on this machine");
        }
    }
}
