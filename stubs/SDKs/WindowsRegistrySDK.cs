// Stand-in for the client's registry SDK (Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK): a
// registry kept on disk under the folder that PERFTUNEUP_REGISTRY names (by default "registry"
// in the current folder). A key is a folder, a value is a file that holds its data as text.
namespace Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.Enums
{
    /// <summary>Registry value types.</summary>
    public enum RegistryValueDataTypes
    {
        RegDword
    }
}

namespace Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.Enums;

    /// <summary>A value read from the registry.</summary>
    public class RegistryValueResult
    {
        /// <summary>The value's data as text, null when the value is absent.</summary>
        public object DataValue { get; set; }
    }

    /// <summary>Registry calls. The 32-bit view matters only on Windows.</summary>
    public static class WindowsRegistryHelper
    {
        /// <summary>The folder of a key; key paths may mix '\' and '/'.</summary>
        internal static string KeyFolder(string keyPath)
        {
            string root = Environment.GetEnvironmentVariable("PERFTUNEUP_REGISTRY");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Directory.GetCurrentDirectory(), "registry");
            }
            return Path.Combine(new[] { root }.Concat(keyPath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray());
        }

        public static Task<RegistryValueResult> ReadRegistryValueAsync(string keyPath, string valueName, bool use32BitView)
        {
            string file = Path.Combine(KeyFolder(keyPath), valueName);
            return Task.FromResult(new RegistryValueResult { DataValue = File.Exists(file) ? File.ReadAllText(file).Trim() : null });
        }

        /// <summary>Writes the value, creating its key; true when written.</summary>
        public static Task<bool> WriteRegistryValueAsync(string keyPath, string valueName, RegistryValueDataTypes dataType, object value)
        {
            string folder = KeyFolder(keyPath);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, valueName), Convert.ToString(value, CultureInfo.InvariantCulture));
            return Task.FromResult(true);
        }
    }
}
