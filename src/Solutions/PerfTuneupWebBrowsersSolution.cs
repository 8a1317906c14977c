/*
 * Deletes one kind of stored browsing data for IE, Chrome or Firefox and reports the outcome as a
 * performance-tuneup task response. RunSolutionAsync first awaits WebBrowserCleanUpAsync, which
 * runs the routine for BrowserName and, from its result and SubFolder, fills the private taskid,
 * result, errorCode and errorMessage members. RunSolutionAsync then reads those members, so the
 * cleanup has to finish before the response is built. Chrome and Firefox profiles are found under
 * the drive root of the system folder, using the user name read through WMI, and matching items
 * are deleted through the file system helper. IE instead has its clearing command started through
 * the launcher.
 */
namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
    using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes;
    using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
    using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Utilities.JsonObjects;
    using System.IO;
    using Ixvevo.Bridge.Client.SDKs.FileSystemSDK;
    using Ixvevo.Bridge.Client.SDKs.FileSystemSDK.JsonObjects;
    using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;
    using Ixvevo.Bridge.Client.SDKs.WMISDK;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Perf Tuneup WebBrowsers Solution.
    /// </summary>
    public class PerfTuneupWebBrowsersSolution : IPerfTuneupSolution
    {
        #region enums and instance variables
        /// <summary>
        /// Enum for SubFolders Paths.
        /// </summary>
        public enum SubFolders
        {
            /// <summary>
            /// History
            /// </summary>
            History = 0,

            /// <summary>
            /// Cookies
            /// </summary>
            Cookies = 1,

            /// <summary>
            /// Cache
            /// </summary>
            Cache = 2,

            /// <summary>
            /// IE
            /// </summary>
            IE = 3
        }

        /// <summary>
        /// Enum for WebBrowsers.
        /// </summary>
        public enum WebBrowsers
        {
            /// <summary>
            /// IE
            /// </summary>
            IE = 0,

            /// <summary>
            /// Chrome
            /// </summary>
            Chrome = 1,

            /// <summary>
            /// Firefox
            /// </summary>
            Firefox = 2
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public string Description { get; }

        /// <inheritdoc />
        public int SolutionId { get; }

        /// <summary>
        /// Browser Name
        /// </summary>
        public WebBrowsers BrowserName { get; }

        /// <summary>
        /// Subfolder
        /// </summary>
        public SubFolders SubFolder { get; }

        /// <summary>
        /// IE cleanup Result
        /// </summary>
        private bool IECleanupResult = false;

        /// <summary>
        /// Chrome cleanup Result
        /// </summary>
        private ChromeBrowserCleanupResult chromeResult = new ChromeBrowserCleanupResult(false, false);

        /// <summary>
        /// Mozilla cleanup Result
        /// </summary>
        private MozillaFirefoxBrowserCleanupResult mozzilaResult = new MozillaFirefoxBrowserCleanupResult() { MozillaCacheCleanup = false, MozillaCookiesCleanup = false, MozillaHistoryCleanup = false };
        #endregion

        #region Constructor
        #pragma warning disable
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PerfTuneupWebBrowsersSolution"/> class.
        /// </summary>
        /// <param name="browserName">browserName</param>
        /// <param name="subFolder">subfolder</param>
        public PerfTuneupWebBrowsersSolution(WebBrowsers browserName, SubFolders subFolder)
        {
            // The same Name is used for every browser and subfolder combination.
            this.Name = "WebBrowser CleanUp Solution";
            // For the IE subfolder the text lists all three kinds; otherwise it uses the
            // lowercased enum name. For example, Chrome with Cache gives "This solution cleans up
            // the Chrome cache folder.", and Firefox with IE gives "This solution cleans up the
            // Firefox history, cookies and cache folders".
            this.Description = "This solution cleans up the " + browserName.ToString() + " " + (subFolder.ToString().Equals("IE") ? "history, cookies and cache folders" : subFolder.ToString().ToLower() + " folder.");
            // Every instance reports the same SolutionId; BrowserName and SubFolder are what tell
            // two instances apart.
            this.SolutionId = (int)PefTuneupSolutionId.WebBrowserCleanUp;
            this.BrowserName = browserName;
            // Both values are read later: WebBrowserCleanUpAsync branches on BrowserName, and the
            // Chrome and Firefox routines choose their targets from SubFolder.
            this.SubFolder = subFolder;
        }
        #pragma warning restore
        #endregion

        /// <summary>
        /// The taskid.
        /// </summary>
        private Guid taskid { get; set; }

        /// <summary>
        /// The result.
        /// </summary>
        private int result { get; set; }

        /// <summary>
        /// The error code.
        /// </summary>
        private string errorCode
        {
            get;
            set;
        }

        /// <summary>
        /// The error message.
        /// </summary>
        private string errorMessage { get; set; }

        /// <inheritdoc />
        /// <remarks>
        /// Cleans up the history, cookies or cache of the selected browser.
        /// </remarks>
        public async Task<BaseDiagnosticResult> RunSolutionAsync()
        {
            // Name and Description was given on the constructor.
            var startTime = DateTime.UtcNow;
            // Must run before the response is built, because it sets the result, errorCode,
            // errorMessage and taskid members read below. Exceptions inside it are caught there.
            // If no branch assigns the members, a fresh instance keeps result 0 and a null
            // errorCode.
            await this.WebBrowserCleanUpAsync();

            try
            {
                // Maps the errorCode string set during cleanup, such as "022018", to a ReturnCode
                // whose Code becomes the resultCode of the response.
                var codeMapper = new PerfTuneUpCodeMapper(errorCode);
                ReturnCode retCode = codeMapper.GetReturnCode();

                // Status is Success only when result is exactly 1; both -1 and an unassigned 0
                // give GeneralError. endTime is taken here, so the reported span covers the
                // cleanup and the code mapping.
                PerfTuneupTaskResponse res = new PerfTuneupTaskResponse(name: this.Name, description: this.Description, errorDescription: errorMessage, startTime: startTime, endTime: DateTime.UtcNow, testId: taskid, version: "1.0.0.2", perfTuneupStatusId: result == 1 ? PerfTuneupStatusId.Success : PerfTuneupStatusId.GeneralError, resultCode: Convert.ToInt32(retCode.Code), solutionType: SolutionType.PerformanceTuneup);

                // The single task response is keyed to a list holding only this solution instance.
                var taskResponses = new Dictionary<TaskResponse, List<ISolution>>()
                {
                    { res, new List<ISolution>() { this } }
                };

                // The result carries no device information.
                return new PerfTuneupDiagnosticResult(
                    taskResponses: taskResponses,
                    device: null);
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so failures in the mapper
                // or in building the response reach the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Method to do cleanup for selected browser
        /// </summary>
        private async Task WebBrowserCleanUpAsync()
        {
            // Stays at its default value unless a branch parses its fixed task id; it is copied to
            // taskid only after the switch finishes.
            Guid taskId = new Guid();
            try
            {
                // Each browser case has its own try block, so a failure inside a routine records a
                // browser-specific fatal message and code instead of leaving the members unset.
                switch (this.BrowserName)
                {
                    case WebBrowsers.IE:
                        try
                        {
                            // The IE routine does not look at SubFolder; one command covers all
                            // kinds of data.
                            this.IECleanupResult = await IEBrowserCleanupAsync();
                            // The string is a constant, so TryParse succeeds and sets the task id
                            // used for IE responses.
                            Guid.TryParse("11dc213c-e450-41e2-93ea-12fb363d66ad", out taskId);
                            // Throughout this method, 1 marks success and -1 marks failure;
                            // RunSolutionAsync compares only against 1.
                            this.result = this.IECleanupResult ? 1 : -1;
                            this.errorMessage = this.result == 1 ? "IE11 Success." : "IE11 General Error.";
                            // Codes are built by prefixing "0": success gives "0" + "22018" =
                            // "022018" and failure gives "022015".
                            this.errorCode = "0" + (this.result == 1 ? "22018" : "22015");
                        }
                        catch (Exception)
                        {
                            // An exception from the routine is recorded as a fatal IE error with
                            // code "022016", distinct from the ordinary failure code.
                            this.IECleanupResult = false;
                            this.result = -1;
                            this.errorMessage = "IE11 Fatal Error.";
                            this.errorCode = "022016";
                        }

                        break;

                    case WebBrowsers.Chrome:

                        try
                        {
                            // The Chrome routine cleans only the kind named by SubFolder, so only
                            // the matching flag below can be true.
                            this.chromeResult = await this.ChromeBrowserCleanupAsync();

                            // Each case picks its task id and reads only its own flag. Success
                            // shares "022025" across the three kinds, while each kind has its own
                            // failure code, for example "022020" for history.
                            switch (this.SubFolder)
                            {
                                case SubFolders.History:
                                    Guid.TryParse("0338bf7a-ebbf-45b3-a118-11ce02add86b", out taskId);
                                    this.result = this.chromeResult.ChromeHistoryCleanup ? 1 : -1;
                                    this.errorMessage = this.result == 1 ? "Chrome history cleanup Success." : "Chrome history General Error.";
                                    this.errorCode = "0" + (this.result == 1 ? "22025" : "22020");
                                    break;
                                case SubFolders.Cookies:
                                    Guid.TryParse("597ed1e7-4da5-4c0d-ae62-514f25105011", out taskId);
                                    this.result = this.chromeResult.ChromeCokiesCleanup ? 1 : -1;
                                    this.errorMessage = this.result == 1 ? "Chrome cookies cleanup Success." : "Chrome cookies General Error.";
                                    this.errorCode = "0" + (this.result == 1 ? "22025" : "22021");
                                    break;
                                case SubFolders.Cache:
                                    Guid.TryParse("d121c173-ee1f-464a-b870-7a18e1ec3fce", out taskId);
                                    this.result = this.chromeResult.ChromeCacheCleanup ? 1 : -1;
                                    this.errorMessage = this.result == 1 ? "Chrome cache cleanup Success." : "Chrome cache General Error.";
                                    this.errorCode = "0" + (this.result == 1 ? "22025" : "22022");
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // On an exception all three flags are cleared and one shared fatal
                            // code, "022023", replaces the per-kind codes.
                            this.chromeResult.ChromeCacheCleanup = false;
                            this.chromeResult.ChromeHistoryCleanup = false;
                            this.chromeResult.ChromeCokiesCleanup = false;
                            this.result = -1;
                            this.errorMessage = "Chrome Fatal Error.";
                            this.errorCode = "022023";
                        }

                        break;

                    case WebBrowsers.Firefox:

                        try
                        {
                            // Like Chrome, the Firefox routine cleans only the SubFolder kind and
                            // sets only that flag.
                            this.mozzilaResult = await this.MozillaFirefoxBrowserCleanupAsync();

                            switch (this.SubFolder)
                            {
                                case SubFolders.History:
                                    Guid.TryParse("e0e9ca7d-f967-4270-b56a-4d418e6825bf", out taskId);
                                    this.result = this.mozzilaResult.MozillaHistoryCleanup ? 1 : -1;
                                    this.errorMessage = this.result == 1 ? "Firefox history cleanup Success." : "Firefox history General Error.";
                                    // Unlike Chrome, Firefox has a separate success code per kind
                                    // ("022027", "022028", "022029") but one failure code,
                                    // "022032", for all of them.
                                    this.errorCode = "0" + (this.result == 1 ? "22027" : "22032");
                                    break;
                                case SubFolders.Cookies:
                                    Guid.TryParse("ec2c17c1-e89f-4581-bb59-de42ee964554", out taskId);
                                    this.result = this.mozzilaResult.MozillaCookiesCleanup ? 1 : -1;
                                    this.errorMessage = this.result == 1 ? "Firefox cookies cleanup Success." : "Firefox cookies General Error.";
                                    this.errorCode = "0" + (this.result == 1 ? "22028" : "22032");
                                    break;
                                case SubFolders.Cache:
                                    Guid.TryParse("bced5ee4-5666-4dce-a027-ba52d712eeed", out taskId);
                                    this.result = this.mozzilaResult.MozillaCacheCleanup ? 1 : -1;
                                    this.errorMessage = this.result == 1 ? "Firefox cache cleanup Success." : "Firefox cache General Error.";
                                    this.errorCode = "0" + (this.result == 1 ? "22029" : "22032");
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // The three flags are cleared and the fatal message and code "022030"
                            // are stored.
                            this.mozzilaResult.MozillaCacheCleanup = false;
                            this.mozzilaResult.MozillaHistoryCleanup = false;
                            this.mozzilaResult.MozillaCookiesCleanup = false;
                            this.errorMessage = "Firefox Fatal Error.";
                            this.errorCode = "022030";
                        }

                        break;
                }

                // Reached only when the switch completes; anything escaping to the empty catch
                // below leaves taskid as it was.
                this.taskid = taskId;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns cleanup status.
        /// </summary>
        /// <returns>IE11 cleanup</returns>
        private static async Task<bool> IEBrowserCleanupAsync()
        {
            // Stays false unless the version check and all three process checks below pass.
            bool CleanupResult = false;
            try
            {
                // Path.Combine keeps the single separator because the first part already ends with
                // one, giving HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer; the
                // svcVersion value is read there.
                var IERegValue = await WindowsRegistryHelper.ReadRegistryValueAsync(Path.Combine(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\", "Internet Explorer"), "svcVersion", false);
                // The as-cast yields null when the converted value is not a string, and the check
                // below treats that like a missing value.
                string IEVersion = Convert.ChangeType(IERegValue.DataValue, typeof(string)) as string;

                // Only values beginning with "11." go on; for example "11.0" passes, while "10.0",
                // an empty value or null skip the launch and return false.
                if (!string.IsNullOrEmpty(IEVersion) && IEVersion.StartsWith("11."))
                {
                    // Starts rundll32 with the InetCpl.cpl ClearMyTracksByProcess entry point and
                    // a fixed numeric argument; waitForExit is false.
                    var res = await Ixvevo.Bridge.Client.SDKs.LauncherSDK.LauncherHelper.CreateProcess(path: @"C:\Windows\System32\rundll32.exe", arguments: " InetCpl.cpl,ClearMyTracksByProcess 16843", logonNeeded: false, waitForExit: false);

                    // Success needs a successful RPC call, a positive launched process id and a
                    // zero ProcessExitEode; failing any one leaves the result false.
                    if (res.RpcClientResult.Status == Structs.RpcClientStatus.RPC_SUCCESS)
                    {
                        if (res.Result.LaunchedPid > 0)
                        {
                            if (res.Result.ProcessExitEode == 0)
                            {
                                CleanupResult = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Registry, conversion and launch errors are logged here and end as a false result
                // rather than an exception.
                CDXCmnData.GetInstance().LogOut.Error(0, $"PerfTuneupTempFilesSolution IEBrowserCleanupAsync Exception : {ex.Message}  ", 0);
            }

            return CleanupResult;
        }

        /// <summary>
        /// Returns cleanup status.
        /// </summary>
        /// <returns>chrome cleanup</returns>
        private async Task<ChromeBrowserCleanupResult> ChromeBrowserCleanupAsync()
        {
            // All flags start false, so a kind that is not cleaned, or a machine without Chrome,
            // reports failure.
            ChromeBrowserCleanupResult CleanupResult = new ChromeBrowserCleanupResult(false, false);
            // The three parts combine into ...\Microsoft\Windows\CurrentVersion\App
            // Paths\chrome.exe. The Path value is only tested for presence below, never used to
            // build file paths.
            var ChromeRegValue = await WindowsRegistryHelper.ReadRegistryValueAsync(Path.Combine(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\", "Windows\\CurrentVersion\\App Paths\\", "chrome.exe"), "Path", false);
            string ChromePath = Convert.ChangeType(ChromeRegValue.DataValue, typeof(string)) as string;
            string ChromeAppPath = string.Empty;
            // For Cache the listing starts at the Default profile's cache folder; for history and
            // cookies it starts at the Default profile folder itself.
            if (this.SubFolder.Equals(SubFolders.Cache))
            {
                // The root comes from the system directory, for example "C:\" + "Users\" + user
                // name; if the WMI lookup fails, the user name is "Default".
                ChromeAppPath = Path.GetPathRoot(Environment.SystemDirectory) + @"Users\" + GetLoggedUserName() + @"\AppData\Local\Google\Chrome\User Data\Default\\Cache";
            }
            else
            {
                ChromeAppPath = Path.GetPathRoot(Environment.SystemDirectory) + @"Users\" + GetLoggedUserName() + @"\AppData\Local\Google\Chrome\User Data\Default\";
            }
            // Without a registered Chrome path nothing is enumerated or deleted, and every flag
            // stays false.
            if (!string.IsNullOrEmpty(ChromePath))
            {
                // Only the FoundSubItems and Path of this listing are used by the cases below.
                var chromeDirectory = await FileSystemHelper.EnumerateDirectory(
                        path: ChromeAppPath,
                        applySddlWorkaround: false);

                switch (this.SubFolder)
                {
                    case SubFolders.History:
                        foreach (var file in chromeDirectory.FoundSubItems)
                        {
                            try
                            {
                                // Matching is a substring test on the lowercased full path, so
                                // names like "History", "Top Sites" or "History-journal" all
                                // match. The flag takes the result of the last matching deletion,
                                // so a later failure overwrites an earlier success.
                                if (file.Path.ToLower().Contains("history") || file.Path.ToLower().Contains("sites") || file.Path.ToLower().Contains("links"))
                                {
                                    if (this.SubFolder.Equals(SubFolders.History))
                                    {
                                        bool cleanup = await FileSystemHelper.DeleteFileSystemObjectAsync(file.Path, false);
                                        CleanupResult.ChromeHistoryCleanup = cleanup;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Each item has its own catch, so one failing deletion is logged
                                // and the loop continues with the next item.
                                CDXCmnData.GetInstance().LogOut.Error(0, $"PerfTuneupTempFilesSolution ChromeBrowserCleanupAsync-History Exception : {ex.Message}  ", 0);
                            }
                        }

                        break;

                    case SubFolders.Cookies:
                        // If the cookie files don't exist in the profile folder, look inside the Network folder.
                        string cookiesPath = Path.Combine(chromeDirectory.Path, "Network");

                        // Falls back to the profile listing itself when there is no Network
                        // subfolder.
                        EnumerateDirectoryResult cookiesDirectory;
                        if (await FileSystemHelper.CheckPathExistsAsync(cookiesPath))
                        {
                            cookiesDirectory = await FileSystemHelper.EnumerateDirectory(
                                path: cookiesPath,
                                applySddlWorkaround: false);
                        }
                        else
                        {
                            cookiesDirectory = chromeDirectory;
                        }

                        // The first pass deletes items in the profile listing whose lowercased
                        // path contains "cookies"; as with history, the last match decides the
                        // flag.
                        foreach (var file in chromeDirectory.FoundSubItems)
                        {
                            try
                            {
                                if (file.Path.ToLower().Contains("cookies"))
                                {
                                    if (this.SubFolder.Equals(SubFolders.Cookies))
                                    {
                                        bool cleanup = await FileSystemHelper.DeleteFileSystemObjectAsync(file.Path, false);
                                        CleanupResult.ChromeCokiesCleanup = cleanup;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                CDXCmnData.GetInstance().LogOut.Error(0, $"PerfTuneupTempFilesSolution ChromeBrowserCleanupAsync-cookies Exception : {ex.Message}  ", 0);
                            }
                        }

                        // `!x == true` means x is false, so the second pass runs only when the
                        // first pass did not end with a successful deletion, including when
                        // nothing matched.
                        if (!CleanupResult.ChromeCokiesCleanup == true)
                        {
                            // The second pass walks the Network listing, or the profile listing
                            // again when Network was absent, and again the last matching deletion
                            // sets the flag.
                            foreach (var file in cookiesDirectory.FoundSubItems)
                            {
                                try
                                {
                                    if (file.Path.ToLower().Contains("cookies"))
                                    {
                                        if (this.SubFolder.Equals(SubFolders.Cookies))
                                        {
                                            bool cleanup = await FileSystemHelper.DeleteFileSystemObjectAsync(file.Path, false);
                                            CleanupResult.ChromeCokiesCleanup = cleanup;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    CDXCmnData.GetInstance().LogOut.Error(0, $"PerfTuneupTempFilesSolution ChromeBrowserCleanupAsync-cookies Exception : {ex.Message}  ", 0);
                                }
                            }
                        }

                        break;

                    case SubFolders.Cache:

                        try
                        {
                            // Cache in version 2.0 - Cache
                            string cachePath = Path.Combine(chromeDirectory.Path, "Cache");
                            // Two cache folder names are checked under the listed path, and each
                            // one that exists is deleted whole.
                            if (await FileSystemHelper.CheckPathExistsAsync(cachePath))
                            {
                                bool cleanup = await FileSystemHelper.DeleteFileSystemObjectAsync(cachePath, false);
                                CleanupResult.ChromeCacheCleanup = cleanup;
                            }

                            // Cache in version 3.0 - Cache_Data
                            cachePath = Path.Combine(chromeDirectory.Path, "Cache_Data");
                            if (await FileSystemHelper.CheckPathExistsAsync(cachePath))
                            {
                                bool cleanup = await FileSystemHelper.DeleteFileSystemObjectAsync(cachePath, false);
                                // When both folders exist, the flag reflects the Cache_Data
                                // deletion; when neither exists, it stays false.
                                CleanupResult.ChromeCacheCleanup = cleanup;
                            }
                        }
                        catch (Exception ex)
                        {
                            CDXCmnData.GetInstance().LogOut.Error(0, $"PerfTuneupTempFilesSolution ChromeBrowserCleanupAsync-Cache Exception : {ex.Message}  ", 0);
                            // Any exception from the existence checks or deletions is logged and
                            // forces the cache flag to false.
                            CleanupResult.ChromeCacheCleanup = false;
                        }

                        break;
                }
            }

            return CleanupResult;
        }

        /// <summary>
        /// Returns cleanup status.
        /// </summary>
        /// <returns>firefox cleanup</returns>
        private async Task<MozillaFirefoxBrowserCleanupResult> MozillaFirefoxBrowserCleanupAsync()
        {
            MozillaFirefoxBrowserCleanupResult CleanupResult = default(MozillaFirefoxBrowserCleanupResult);

            // The combined key is ...\App Paths\firefox.exe; as with Chrome, the Path value only
            // shows whether Firefox is registered.
            var MozillaRegValue = await WindowsRegistryHelper.ReadRegistryValueAsync(Path.Combine(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\", @"Windows\CurrentVersion\App Paths\", "firefox.exe"), "Path", false);
            string MozillaPath = Convert.ChangeType(MozillaRegValue.DataValue, typeof(string)) as string;

            if (!string.IsNullOrEmpty(MozillaPath))
            {
                // For example "C:\Users\" + user name + "\AppData\"; Roaming or Local is appended
                // below.
                string UserProfileAppPath = Path.GetPathRoot(Environment.SystemDirectory) + @"Users\" + GetLoggedUserName() + @"\AppData\";
                // Picks the most recently created profile folder under Roaming; an empty result
                // makes every DeleteIfExist call below return false.
                string MozillaProfilePath = GetMozillaProfilePath(UserProfileAppPath + "Roaming" + @"\Mozilla\Firefox\Profiles\");

                bool Deleted;

                // The three places files are tried in order, and the first call that returns true
                // sets the flag. For example, a missing places.sqlite returns true, and the two
                // companion files are then deleted with their results ignored; if places.sqlite
                // exists but cannot be deleted, the flag comes from places.sqlite-shm, and if that
                // also fails, from places.sqlite-wal.
                if (this.SubFolder.Equals(SubFolders.History))
                {
                    // DeleteIfExist returns true for a missing file. So this is false only when
                    // no profile was found or places.sqlite exists and could not be deleted.
                    Deleted = await DeleteIfExist(MozillaProfilePath, @"places.sqlite");
                    CleanupResult.MozillaHistoryCleanup = Deleted;
                    if (CleanupResult.MozillaHistoryCleanup == true)
                    {
                        await DeleteIfExist(MozillaProfilePath, @"places.sqlite-shm");
                        await DeleteIfExist(MozillaProfilePath, @"places.sqlite-wal");
                    }
                    else
                    {
                        Deleted = await DeleteIfExist(MozillaProfilePath, @"places.sqlite-shm");
                        CleanupResult.MozillaHistoryCleanup = Deleted;

                        if (CleanupResult.MozillaHistoryCleanup == true)
                        {
                            await DeleteIfExist(MozillaProfilePath, @"places.sqlite-wal");
                        }
                        else
                        {
                            Deleted = await DeleteIfExist(MozillaProfilePath, @"places.sqlite-wal");
                            CleanupResult.MozillaHistoryCleanup = Deleted;
                        }
                    }
                }

                if (this.SubFolder.Equals(SubFolders.Cookies))
                {
                    // Checks for an item named exactly "cookies" in the profile folder; a missing
                    // item counts as success, as in DeleteIfExist.
                    Deleted = await DeleteIfExist(MozillaProfilePath, @"cookies");
                    CleanupResult.MozillaCookiesCleanup = Deleted;
                }

                if (this.SubFolder.Equals(SubFolders.Cache))
                {
                    // Cache lives under Local rather than Roaming, so the newest profile there is
                    // chosen on its own and the cache2 folder inside it is deleted.
                    MozillaProfilePath = GetMozillaProfilePath(UserProfileAppPath + "Local" + @"\Mozilla\Firefox\Profiles\");
                    Deleted = await DeleteIfExist(MozillaProfilePath, @"cache2");
                    CleanupResult.MozillaCacheCleanup = Deleted;
                }
            }

            return CleanupResult;
        }

        /// <summary>
        /// Method to Get Mozilla Profile to identify latest Profile folder
        /// </summary>
        /// <param name="path">path</param>
        /// <returns>string</returns>
        private static string GetMozillaProfilePath(string path)
        {
            // Returned unchanged when the folder has no subdirectories or enumeration fails.
            string profilePath = string.Empty;

            // The early start value makes the first profile folder with a parseable date win the
            // first comparison.
            DateTime profileNewDate = new DateTime(1901, 1, 1, 0, 0, 0);
            try
            {
                // .Result blocks the calling thread until enumeration finishes; enumeration errors
                // are caught below.
                var profileDirectory = FileSystemHelper.EnumerateDirectory(path).Result.FoundSubItems;
                foreach (var dir in profileDirectory)
                {
                    if (dir.IsDirectory == true)
                    {
                        // CreationDate must match "MM/dd/yyyy HH:mm:ss" exactly. A mismatch
                        // throws, which ends the loop through the catch and returns the best
                        // folder found so far.
                        DateTime newDate = DateTime.ParseExact(
                            FileSystemHelper.GetFileSystemObjectAsync(dir.Path).Result.CreationDate,
                            "MM/dd/yyyy HH:mm:ss",
                            System.Globalization.CultureInfo.CurrentCulture);

                        // A strictly later date is required, so on equal creation times the folder
                        // seen first is kept.
                        if (DateTime.Compare(newDate, profileNewDate) > 0)
                        {
                            profileNewDate = newDate;
                            profilePath = dir.Path;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure with the searched path; the method still returns whatever
                // profile it had chosen.
                CDXCmnData.GetInstance().LogOut.Error(0, $"PerfTuneupWebBrowsersSolution, method GetMozillaProfilePath(): {ex.Message}, path {path} ", 0);
            }

            return profilePath;
        }

        /// <summary>
        /// Method to Delete History,Cookies and Cache Files if it is exist.
        /// </summary>
        /// <param name="MozillaProfilePath">MozillaProfilePath</param>
        /// <param name="fileName">fileName</param>
        /// <returns>bool</returns>
        private static async Task<bool> DeleteIfExist(string MozillaProfilePath, string fileName)
        {
            // Without a profile folder nothing is cleaned, and the file name alone would name a
            // file in the current folder.
            if (string.IsNullOrEmpty(MozillaProfilePath))
            {
                // Without a profile folder nothing is cleaned, and combining an empty folder with
                // the file name would point at the current directory.
                return false;
            }

            // The existence check and the deletion use the same combined path, for example profile
            // folder + "\places.sqlite".
            bool Exist = await FileSystemHelper.CheckPathExistsAsync(Path.Combine(MozillaProfilePath, fileName));
            bool Deleted = false;
            if (Exist)
            {
                try
                {
                    // Deletion is not recursive-flagged here (false); the result of the helper
                    // becomes the return value.
                    Deleted = await FileSystemHelper.DeleteFileSystemObjectAsync(Path.Combine(MozillaProfilePath, fileName), false);
                }
                catch (Exception ex)
                {
                    // A deletion exception is logged and the method returns false.
                    CDXCmnData.GetInstance().LogOut.Error(0, $"PerfTuneupWebBrowsersSolution, method DeleteIfExist: FileSystemHelper.DeleteFileSystemObjectAsync: {ex.Message}, path {MozillaProfilePath}", 0);
                }
            }
            else
            {
                // An item that does not exist counts as already cleaned, so the method returns
                // true.
                Deleted = true;
            }

            return Deleted;
        }

        /// <summary>
        /// Method to Get logged User Name
        /// </summary>
        /// <returns>string</returns>
        private static string GetLoggedUserName()
        {
            // "Default" is used whenever the lookup fails; callers then build paths under
            // Users\Default.
            string loggedUserName = "Default";
            try
            {
                JArray res = new JArray();
                // Task.Run followed by GetResult blocks the caller until the WMI query completes,
                // letting this synchronous method use the async helper.
                Task.Run(async () =>
                {
                    // Reads the UserName property of Win32_ComputerSystem in ROOT\CIMV2; multiple
                    // values come back as a JArray.
                    res = await WMIHelper.GetWmiPropertyMultiValuesAsync<JArray>("UserName", "Win32_ComputerSystem", null, namespaceWMI: "ROOT\\CIMV2");
                    return;
                }).GetAwaiter().GetResult();
                // Only the first value is used; an empty array throws, and the catch falls back to
                // "Default".
                loggedUserName = (string)res[0];
                if (loggedUserName.Contains(@"\"))
                {
                    loggedUserName = loggedUserName.Substring(loggedUserName.IndexOf(@"\") + @"\".Length);
                }
            }
            catch (Exception)
            {
                // Any failure in the query or the string handling resets the name to "Default".
                loggedUserName = "Default";
            }

            return loggedUserName;
        }
    }
}
