// Stand-in for the client's process launcher SDK (Ixvevo.Bridge.Client.SDKs.LauncherSDK): starts
// the program on this machine; the path is read as WindowsPath.ToLocal says.
namespace Ixvevo.Bridge.Client.SDKs.LauncherSDK.Structs
{
    using Ixvevo.Bridge.Client.Structs;

    /// <summary>A launched process.</summary>
    public class LauncherCreateProcessResult
    {
        /// <summary>0 when nothing started.</summary>
        public int LaunchedPid { get; set; }

        /// <summary>The exit code, when the launch waited for the exit.</summary>
        public int ProcessExitEode { get; set; }
    }

    /// <summary>The outcome of a launcher call.</summary>
    public class LauncherResult<T>
    {
        public RpcClientResult RpcClientResult { get; set; }

        public T Result { get; set; }
    }
}

namespace Ixvevo.Bridge.Client.SDKs.LauncherSDK
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Threading.Tasks;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
    using Ixvevo.Bridge.Client.SDKs.LauncherSDK.Structs;
    using Ixvevo.Bridge.Client.Structs;

    /// <summary>Process launches. Logon and window choices matter only on Windows.</summary>
    public static class LauncherHelper
    {
        public static Task<LauncherResult<LauncherCreateProcessResult>> CreateProcess(string path, string arguments, bool logonNeeded, bool waitForExit)
        {
            return LaunchAsync(path, arguments, waitForExit);
        }

        public static Task<LauncherResult<LauncherCreateProcessResult>> CreateProcessAsSystem(string path, string arguments, bool hideWindow, bool waitForExit)
        {
            return LaunchAsync(path, arguments, waitForExit);
        }

        private static async Task<LauncherResult<LauncherCreateProcessResult>> LaunchAsync(string path, string arguments, bool waitForExit)
        {
            var launched = new LauncherCreateProcessResult();
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(Path.GetFullPath(WindowsPath.ToLocal(path)), arguments) { UseShellExecute = false }))
                {
                    launched.LaunchedPid = process.Id;
                    if (waitForExit)
                    {
                        await process.WaitForExitAsync();
                        launched.ProcessExitEode = process.ExitCode;
                    }
                }
            }
            catch (Win32Exception e)
            {
                CDXCmnData.GetInstance().LogOut.Warn(0, "LauncherHelper: " + path + " not started: " + e.Message);
            }
            return new LauncherResult<LauncherCreateProcessResult>
            {
                RpcClientResult = new RpcClientResult { Status = RpcClientStatus.RPC_SUCCESS },
                Result = launched
            };
        }
    }
}
