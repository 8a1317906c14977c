// Part of the stand-ins for the client's SDKs (Ixvevo.Bridge.Client.SDKs.*), which reach Windows
// through the client's service: here they act on this machine, and Windows paths become paths
// of this machine.
namespace Ixvevo.Bridge.Client.SDKs
{
    using System;

    internal static class WindowsPath
    {
        /// <summary>Expands %VAR% from the environment and reads '\' as this machine's separator.</summary>
        internal static string ToLocal(string path)
        {
            return Environment.ExpandEnvironmentVariables(path).Replace('\\', '/');
        }
    }
}

namespace Ixvevo.Bridge.Client.Structs
{
    /// <summary>Status of a call through the client's service; here every call goes through.</summary>
    public enum RpcClientStatus
    {
        RPC_SUCCESS = 0
    }

    /// <summary>Outcome of a call through the client's service.</summary>
    public class RpcClientResult
    {
        public RpcClientStatus Status { get; set; }
    }
}
