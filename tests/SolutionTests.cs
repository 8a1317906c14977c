/*
 * Runs each solution once or twice inside a Sandbox, then checks the status, result code and
 * message of its single task response. It also checks the files, folders and registry values the
 * run left behind. Environment variables such as WINDIR and systemdrive point the solution's
 * Windows locations into the sandbox, and registry keys and values are folders and files under its
 * registry folder. Programs a solution launches are written as executable shell scripts with the
 * expected name, so a test can see whether they ran and with what arguments.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions;
using Xunit;
using Browser = Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions.PerfTuneupWebBrowsersSolution;

namespace PerfTuneupBL.Tests
{
    public class SolutionTests
    {
        /// <summary>
        /// Relative to the sandbox root; a key folder here holds a Path file whose text is a
        /// program's install folder, written as a Windows path.
        /// </summary>
        private const string AppPaths = @"registry/HKEY_LOCAL_MACHINE/SOFTWARE/Microsoft/Windows/CurrentVersion/App Paths/";

        /// <summary>
        /// Fails unless the solution gives exactly one task response, and returns that response.
        /// </summary>
        private static async Task<TaskResponse> Run(ISolution solution)
        {
            return Assert.Single((await solution.RunSolutionAsync()).TaskResponses).Key;
        }

        private static void AssertOutcome(TaskResponse response, PerfTuneupStatusId status, int code, string message)
        {
            Assert.Equal((int)status, response.Status);
            Assert.Equal(code, response.ResultCode);
            Assert.Equal(message, response.ErrorDescription);
        }

        /// <summary>
        /// With no script no sfc.exe exists at all, and that case must fail the same way as a
        /// nonzero exit.
        /// </summary>
        [Theory]
        [InlineData("exit 0", PerfTuneupStatusId.CompletedSuccess, 1022005, "SFC executed successfully.")]
        [InlineData("exit 1", PerfTuneupStatusId.CompletedFail, 3022006, "SFC execution failed")]
        [InlineData(null, PerfTuneupStatusId.CompletedFail, 3022006, "SFC execution failed")]
        public async Task SystemFileCheckReportsTheExitOfSfcScannow(string script, PerfTuneupStatusId status, int code, string message)
        {
            using var sandbox = new Sandbox();
            sandbox.Set("WINDIR", Path.Combine(sandbox.Root, "Windows"));
            string output = Path.Combine(sandbox.Root, "arguments");
            if (script != null)
            {
                // The script writes the arguments it received to the output file and then exits as
                // the case asks.
                string sfc = sandbox.File("Windows/system32/sfc.exe", "#!/bin/sh\necho \"$@\" > " + output + "\n" + script + "\n");
                // Without the execute bit the script could not be launched.
                File.SetUnixFileMode(sfc, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            }

            AssertOutcome(await Run(new PerfTuneupSFCSolution()), status, code, message);
            // When no script was written nothing creates the output file, so both sides are null.
            Assert.Equal(script == null ? null : "/scannow\n", File.Exists(output) ? File.ReadAllText(output) : null);
        }

        [Fact]
        public async Task TempFilesEmptiesWindowsTempButItsLinksAndDeletesTheUserTemp()
        {
            using var sandbox = new Sandbox();
            sandbox.Set("WINDIR", Path.Combine(sandbox.Root, "Windows"));
            sandbox.Set("LocalAppData", Path.Combine(sandbox.Root, "Local"));
            // The user temp folder holds one file, and the test expects the whole folder to be
            // gone afterwards, not just emptied.
            string userTemp = Path.GetDirectoryName(sandbox.File("Local/Temp/user.tmp"));
            // The solution empties this folder through .NET with the path as written.
            string windowsTemp = Environment.ExpandEnvironmentVariables(@"%WINDIR%\\Temp");
            // On this machine '\' is not a separator, so windowsTemp is a folder directly in Root
            // whose name is Windows followed by the two backslashes and Temp.
            Directory.CreateDirectory(Path.Combine(windowsTemp, "sub"));
            File.WriteAllText(Path.Combine(windowsTemp, "sub", "nested.tmp"), "");
            File.WriteAllText(Path.Combine(windowsTemp, "system.tmp"), "");
            string target = sandbox.File("outside/keep.txt");
            // A symbolic link to a file outside the folder: the run must remove the nested folder
            // and files but keep the link and leave its target alone.
            File.CreateSymbolicLink(Path.Combine(windowsTemp, "link"), target);

            AssertOutcome(await Run(new PerfTuneupTempFilesSolution()), PerfTuneupStatusId.CompletedSuccess, 1022001, "Temporary files cleanup executed successfully.");
            Assert.False(Directory.Exists(userTemp));
            Assert.Equal(new[] { "link" }, Directory.GetFileSystemEntries(windowsTemp).Select(Path.GetFileName));
            Assert.True(File.Exists(target));

            // Run again with the user temp folder already deleted, the solution reports failure.
            AssertOutcome(await Run(new PerfTuneupTempFilesSolution()), PerfTuneupStatusId.CompletedFail, 3022002, "Temporary files cleanup failed");
        }

        [Fact]
        public async Task PrefetchDeletesThePrefetchFolder()
        {
            using var sandbox = new Sandbox();
            sandbox.Set("WINDIR", Path.Combine(sandbox.Root, "Windows"));
            sandbox.File("Windows/Prefetch/APP.EXE-1234.pf");

            // Prefetch reports Completed rather than CompletedSuccess, and it deletes the folder
            // itself, not only its contents.
            AssertOutcome(await Run(new PerfTuneupPrefetchFilesSolution()), PerfTuneupStatusId.Completed, 1022003, "Prefetch files cleanup executed successfully.");
            Assert.False(Directory.Exists(Path.Combine(sandbox.Root, "Windows/Prefetch")));
        }

        [Fact]
        public async Task RecycleBinDeletesTheFolderAndFailsWhenItIsMissing()
        {
            using var sandbox = new Sandbox();
            // The recycle bin folder is looked for under systemdrive, which here is the folder
            // named C: inside Root.
            sandbox.Set("systemdrive", Path.Combine(sandbox.Root, "C:"));
            sandbox.File("C:/$Recycle.bin/S-1-5-21/$R1.txt");

            AssertOutcome(await Run(new PerfTuneupRecycleBinSolution()), PerfTuneupStatusId.Completed, 1022007, "Recycle Bin cleanup executed successfully.");
            Assert.False(Directory.Exists(Path.Combine(sandbox.Root, "C:/$Recycle.bin")));
            // The second run finds no recycle bin folder and reports Failed with its own code.
            AssertOutcome(await Run(new PerfTuneupRecycleBinSolution()), PerfTuneupStatusId.Failed, 3022008, "Recycle Bin cleanup failed");
        }

        [Fact]
        public async Task ChromeCookiesAreDeletedFromTheNetworkFolder()
        {
            using var sandbox = new Sandbox();
            // The browser gets an App Paths key whose Path value is a Windows folder; nothing at
            // that folder needs to exist for the run to succeed.
            sandbox.File(AppPaths + "chrome.exe/Path", @"C:\Program Files\Google\Chrome\Application");
            string profile = Path.Combine(sandbox.UserAppData, "Local/Google/Chrome/User Data/Default");
            sandbox.File(Path.Combine(profile, "Preferences"));
            // The cookies file sits in the profile's Network subfolder, and the Preferences file
            // beside it checks that only the cookies are removed.
            string cookies = sandbox.File(Path.Combine(profile, "Network/Cookies"));

            TaskResponse response = await Run(new Browser(Browser.WebBrowsers.Chrome, Browser.SubFolders.Cookies));

            AssertOutcome(response, PerfTuneupStatusId.Success, 1022025, "Chrome cookies cleanup Success.");
            Assert.False(File.Exists(cookies));
            Assert.True(File.Exists(Path.Combine(profile, "Preferences")));
        }

        [Fact]
        public async Task FirefoxHistoryIsDeletedFromTheNewestProfile()
        {
            using var sandbox = new Sandbox();
            sandbox.File(AppPaths + "firefox.exe/Path", @"C:\Program Files\Mozilla Firefox");
            string profiles = Path.Combine(sandbox.UserAppData, "Roaming/Mozilla/Firefox/Profiles");
            // Two profiles both hold history, and only the newest one must lose it.
            string oldHistory = sandbox.File(Path.Combine(profiles, "old.default/places.sqlite"));
            string newHistory = sandbox.File(Path.Combine(profiles, "new.default/places.sqlite"));
            // The -wal file next to places.sqlite must be deleted together with it.
            string newJournal = sandbox.File(Path.Combine(profiles, "new.default/places.sqlite-wal"));
            // On Linux .NET reads a folder's creation time as the older of its change and write times.
            Directory.SetLastWriteTime(Path.GetDirectoryName(oldHistory), DateTime.Now.AddHours(-1));

            TaskResponse response = await Run(new Browser(Browser.WebBrowsers.Firefox, Browser.SubFolders.History));

            AssertOutcome(response, PerfTuneupStatusId.Success, 1022027, "Firefox history cleanup Success.");
            Assert.False(File.Exists(newHistory));
            Assert.False(File.Exists(newJournal));
            Assert.True(File.Exists(oldHistory));
        }

        [Fact]
        public async Task InternetExplorerWithoutVersion11IsAGeneralError()
        {
            using var sandbox = new Sandbox();
            string launched = Path.Combine(sandbox.Root, "launched");
            // A rundll32 script that leaves a marker file if it is ever launched.
            string rundll32 = sandbox.File("C:/Windows/System32/rundll32.exe", "#!/bin/sh\ntouch " + launched + "\n");
            File.SetUnixFileMode(rundll32, UnixFileMode.UserRead | UnixFileMode.UserExecute);

            // Nothing in the sandbox registry records a browser version, so the solution must
            // report a general error without launching rundll32.
            TaskResponse response = await Run(new Browser(Browser.WebBrowsers.IE, Browser.SubFolders.IE));

            AssertOutcome(response, PerfTuneupStatusId.GeneralError, 3022015, "IE11 General Error.");
            Assert.False(File.Exists(launched));
        }

        [Fact]
        public async Task SearchIndexingDisablesAndStopsWsearchAndFailsForAnUnknownService()
        {
            using var sandbox = new Sandbox();
            // No Services\wsearch key exists yet, so the service calls treat wsearch as unknown
            // and the solution reports Failed.
            AssertOutcome(await Run(new PerfTuneupSearchIndexingSolution()), PerfTuneupStatusId.Failed, 3022034, "Disable Search Indexing executed with errors");

            string service = Path.Combine(sandbox.Root, "registry/HKEY_LOCAL_MACHINE/SYSTEM/CurrentControlSet/Services/wsearch");
            // Creating the key folder makes wsearch a known service for the second run.
            Directory.CreateDirectory(service);

            AssertOutcome(await Run(new PerfTuneupSearchIndexingSolution()), PerfTuneupStatusId.Completed, 1022033, "Disable Search Indexing executed successfully.");
            // Start holds the start mode the solution passed, and State holds 1, the stopped value
            // that the service calls record.
            Assert.Equal("4", File.ReadAllText(Path.Combine(service, "Start")));
            Assert.Equal("1", File.ReadAllText(Path.Combine(service, "State")));
        }

        [Fact]
        public async Task StorageSenseWritesTheStoragePolicyValue()
        {
            using var sandbox = new Sandbox();

            // Nothing is prepared under HKEY_CURRENT_USER beforehand, because writing a value
            // creates its key.
            AssertOutcome(await Run(new PerfTuneupStorageSenseSolution()), PerfTuneupStatusId.CompletedSuccess, 1022035, "Enable Storage Sense executed successfully.");
            Assert.Equal("1", File.ReadAllText(Path.Combine(sandbox.Root,
                "registry/HKEY_CURRENT_USER/Software/Microsoft/Windows/CurrentVersion/StorageSense/Parameters/StoragePolicy/01")));
        }
    }
}
