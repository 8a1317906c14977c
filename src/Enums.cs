namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    internal class Enums
    {
    }
}

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL
{
    /// <summary>
    /// Define diagnostic names in an enum to make it easy to add new diagnostics.
    /// </summary>
    internal enum PefTuneupDiagnosticId : int
    {
        /// <summary>
        /// Undefined value.
        /// </summary>
        Undefined = -1,

        SystemFileCheck = 0,

        TemporaryFiles = 1,

        PrefetchFiles = 2,

        RecycleBin = 3,

        /// <summary>
        /// The constructor of the web browsers diagnostic uses this value, 4, as its DiagnosticId.
        /// </summary>
        WebBrowserCleanUp = 4,

        /// <summary>
        /// SearchIndexing and StorageSense have the opposite numbers in PefTuneupSolutionId, so a
        /// diagnostic id cannot be cast straight to a solution id for these two.
        /// </summary>
        SearchIndexing = 5,

        StorageSense = 6
    }

    /// <summary>
    /// Solution identifiers. The values from 0 to 4 line up with PefTuneupDiagnosticId and the last
    /// two do not.
    /// </summary>
    internal enum PefTuneupSolutionId : int
    {
        /// <summary>
        /// Undefined value.
        /// </summary>
        Undefined = -1,

        SystemFileCheck = 0,

        TemporaryFiles = 1,

        PrefetchFiles = 2,

        RecycleBin = 3,

        WebBrowserCleanUp = 4,

        /// <summary>
        /// This is 5 here but 6 for the diagnostic id.
        /// </summary>
        StorageSense = 5,

        SearchIndexing = 6      

    }

    /// <summary>
    /// Its name text is written into the CDX Result field through ToString, so renaming a member
    /// changes the reported string.
    /// </summary>
    internal enum PerfTunepOverallResult : int
    {
        /// <summary>
        /// The web browsers test always writes "Successful" into its record.
        /// </summary>
        Successful = 0,
        Fail = 1,
        CompletedWithErrors = 2
    }
    /// <summary>
    /// Define Performance Tune Up diagnostic return codes in an enum to make it easy to add new return codes.
    /// </summary>
    internal enum PerfTuneupDiagnosticResultCode : int
    {
        /// <summary>
        /// Undefined value.
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// The test-passed result has the value 0.
        /// </summary>
        PerfTuneupDiagnosticTestPassed = 0,

        UnabletoLoadPerfTuneupLibrary = 1
    }

    /// <summary>
    /// The solution type
    /// </summary>
    public enum PerfTuneupSolutionType : int
    {
        /// <summary>
        /// Undefined value.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The automatic
        /// </summary>
        Automatic = 1,

        /// <summary>
        /// The help page
        /// </summary>
        HelpPage = 2,

        /// <summary>
        /// The user input
        /// </summary>
        UserInput = 3
    }

    /// <summary>
    ///  Defines what the result/status of the diagnostic is.
    /// </summary>
    public enum PerfTuneupStatusId : int
    {
        /// <summary>
        /// Undefined value.
        /// </summary>
        Undefined = -1,

        /// <summary> 
        /// Represent no issue detected during the diagnostics.
        /// </summary>
        NoIssuesDetected,

        /// <summary> 
        /// Represent issue found during the diagnostics.
        /// </summary>
        IssueDetected,

        /// <summary> 
        /// Represent issue is fixed during the diagnostics.
        /// </summary>
        IssueFixed,

        /// <summary> 
        /// Represent issue not fixed during the diagnostics.
        /// </summary>
        IssueNotFixed, 

        /// <summary>
        /// Fixes for paritcular diagnostic not are performed
        /// </summary>
        FixNotRun,

        /// <summary>
        /// The solution ran to its end (prefetch, recycle bin, search indexing).
        /// </summary>
        Completed,

        /// <summary>
        /// The solution did not complete (prefetch, recycle bin, search indexing).
        /// </summary>
        Failed,

        /// <summary>
        /// The solution completed successfully (system file check, temporary files, storage sense).
        /// </summary>
        CompletedSuccess,

        /// <summary>
        /// The solution completed with a failure (system file check, temporary files, storage sense).
        /// </summary>
        CompletedFail,

        /// <summary>
        /// The web browsers clean-up succeeded.
        /// </summary>
        Success,

        /// <summary>
        /// The web browsers clean-up failed.
        /// </summary>
        GeneralError
    }


    /// <summary>
    /// Define diagnostic troubleshooter return codes in an enum to make it easy to add new return codes.
    /// </summary>
    internal enum PerfTuneupTroubleshooterResultCode : int
    {
        /// <summary>
        /// Undefined value.
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// The only defined outcome apart from Undefined.
        /// </summary>
        TroubleshooterFixPassed = 0
    }
}
