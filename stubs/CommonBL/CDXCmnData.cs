// Stand-in for the support client's common business-logic library (CommonBL): the shared data
// that holds the client's logger. The log file is named by PERFTUNEUP_LOG, by default
// PerfTuneupBL.log in the temp folder.
namespace Ixvevo.Bridge.Client.BusinessLogic.CommonBL
{
    using System;
    using System.Globalization;
    using System.IO;
    using HP.Vision.Utils.Logging;

    /// <summary>The return code module number of CommonBL.</summary>
    public static class RtnCCommonBL
    {
        public const int Code = 55;
    }

    /// <summary>The client's shared data; one instance.</summary>
    public sealed class CDXCmnData
    {
        private static readonly CDXCmnData Instance = new CDXCmnData();

        private CDXCmnData()
        {
            string logFile = Environment.GetEnvironmentVariable("PERFTUNEUP_LOG");
            if (string.IsNullOrEmpty(logFile))
            {
                logFile = Path.Combine(Path.GetTempPath(), "PerfTuneupBL.log");
            }
            LogOut = new LoggerEngine("Ixvevo.Bridge.Client.BusinessLogic.CommonBL", logFile, RtnCCommonBL.Code);
        }

        public static CDXCmnData GetInstance()
        {
            return Instance;
        }

        /// <summary>The client's logger.</summary>
        public LoggerEngine LogOut { get; }

        /// <summary>Reads a logger result's full return code as a number.</summary>
        public int ConvertLogReturnCodeToInt(string returnCode)
        {
            return int.Parse(returnCode, CultureInfo.InvariantCulture);
        }
    }
}
