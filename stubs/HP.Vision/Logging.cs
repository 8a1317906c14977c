// Stand-in for the client's logging library (HP.Vision.Utils.Logging): a logger that appends
// lines to a file, and the event sender through which task items notify the client.
namespace HP.Vision.Utils.Logging
{
    using System;
    using System.Globalization;
    using System.IO;

    /// <summary>Log severities; a lower number is more severe.</summary>
    public enum LogSeverity
    {
        Sev3_Error = 3,
        Sev4_Warning = 4,
        Sev5_Normal = 5,
        Sev6_Debug = 6,
        Sev7_Debug_Informational = 7,
        Sev8_Internal_Code = 8
    }

    /// <summary>What a logger call gives back.</summary>
    public class LoggerResultItem
    {
        /// <summary>The full return code: severity, module and code digits.</summary>
        public string ReturnCode { get; set; }

        public string LogMessage { get; set; }

        public double PercentComplete { get; set; }

        public object Data { get; set; }

        public Type DataType { get; set; }
    }

    /// <summary>Writes lines of one source to a log file.</summary>
    public class LoggerEngine
    {
        private static readonly object FileLock = new object();

        private readonly string source;

        private readonly string logFileName;

        private readonly int moduleCode;

        private int severityLevel = (int)LogSeverity.Sev7_Debug_Informational;

        public LoggerEngine(string source, string logFileName, int moduleCode)
        {
            this.source = source;
            this.logFileName = logFileName;
            this.moduleCode = moduleCode;
        }

        /// <summary>Lines less severe than this level are not written.</summary>
        public void SetLogSeverity(int level)
        {
            severityLevel = level;
        }

        public LogSeverity SystemSeverityLevel()
        {
            return (LogSeverity)severityLevel;
        }

        public string GetLogFileName()
        {
            return logFileName;
        }

        /// <summary>Severity digit, two module digits and a six-digit code, as one number.</summary>
        public int ConvertSeverityAndRtnCodeToFullReturnCode(LogSeverity severity, int code)
        {
            return (int)severity * 100000000 + moduleCode % 100 * 1000000 + code % 1000000;
        }

        public LoggerResultItem Dbg2(int id, string message)
        {
            return Write(LogSeverity.Sev6_Debug, id, message);
        }

        public LoggerResultItem Dbg3(int id, string message)
        {
            return Write(LogSeverity.Sev7_Debug_Informational, id, message);
        }

        public LoggerResultItem Normal(int id, string message)
        {
            return Write(LogSeverity.Sev5_Normal, id, message);
        }

        public LoggerResultItem Warn(int id, string message)
        {
            return Write(LogSeverity.Sev4_Warning, id, message);
        }

        /// <summary>An error line; a non-zero detail is written after the message.</summary>
        public LoggerResultItem Error(int id, string message, int detail = 0)
        {
            return Write(LogSeverity.Sev3_Error, id, detail == 0 ? message : message + " (" + detail + ")");
        }

        private LoggerResultItem Write(LogSeverity severity, int id, string message)
        {
            int fullCode = ConvertSeverityAndRtnCodeToFullReturnCode(severity, id);
            if ((int)severity <= severityLevel)
            {
                string line = string.Format(CultureInfo.InvariantCulture, "{0:o} {1} {2} [{3}] {4}{5}",
                    DateTime.UtcNow, severity, source, fullCode, message, Environment.NewLine);
                lock (FileLock)
                {
                    File.AppendAllText(logFileName, line);
                }
            }
            return new LoggerResultItem { ReturnCode = fullCode.ToString(CultureInfo.InvariantCulture), LogMessage = message };
        }
    }

    /// <summary>Carries a logger result to the client.</summary>
    public class LoggerEventArgs : EventArgs
    {
        public LoggerEventArgs(LoggerResultItem resultItem)
        {
            ResultItem = resultItem;
        }

        public LoggerResultItem ResultItem { get; }
    }

    /// <summary>Raises the events that the client subscribes to.</summary>
    public class LoggerEventSvc
    {
        public event EventHandler<LoggerEventArgs> PercentageUpdate;

        public event EventHandler<LoggerEventArgs> Notify;

        public void OnPercentageUpdate(LoggerEventArgs e)
        {
            PercentageUpdate?.Invoke(this, e);
        }

        public void OnNotify(LoggerEventArgs e)
        {
            Notify?.Invoke(this, e);
        }
    }
}
