/*
 * Runs PerfTuneupDiagnosticPackage three ways and checks what each gives back: RunDiagnostics over
 * a list of diagnostics, RunDiagnosticAsync over one diagnostic, and RunAllPerfTuneupDiagnostics,
 * which also prints its results to the console as JSON. Each diagnostic is expected to report no
 * issues with result code 2201. Each is also expected to offer exactly one solution, of the type
 * paired with it. The log file and Console.Out are shared by the whole process, so the tests look
 * only at what a run adds to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Diagnostics;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PerfTuneupBL.Tests
{
    public class DiagnosticPackageTests
    {
        [Fact]
        public async Task RunDiagnosticsGivesEachDiagnosticsResultInListOrder()
        {
            // Each diagnostic is paired with the solution type it must offer, and the order of
            // this list is the order the results must come back in.
            var expected = new List<(IPerfTuneupDiagnostic Diagnostic, Type Solution)>
            {
                (new PerfTuneUpStorageSenseTestDiagnostic(), typeof(PerfTuneupStorageSenseSolution)),
                (new PerfTuneUpSFCTestDiagnostic(), typeof(PerfTuneupSFCSolution)),
                (new PerfTuneUpTempFilesTestDiagnostic(), typeof(PerfTuneupTempFilesSolution)),
                (new PerfTuneUpPrefetchFilesTestDiagnostic(), typeof(PerfTuneupPrefetchFilesSolution)),
                (new PerfTuneUpRecycleBinTestDiagnostic(), typeof(PerfTuneupRecycleBinSolution)),
                (new PerfTuneUpWebBrowsersTestDiagnostic(), typeof(PerfTuneupWebBrowsersSolution)),
                (new PerfTuneUpSearchIndexingTestDiagnostic(), typeof(PerfTuneupSearchIndexingSolution)),
            };

            IList<BaseDiagnosticResult> results = await new PerfTuneupDiagnosticPackage().RunDiagnostics(expected.Select(e => e.Diagnostic).ToList());

            Assert.Equal(expected.Count, results.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                // Each result holds exactly one task response: its key is the response itself and
                // its value is the list of solutions offered.
                var entry = Assert.Single(results[i].TaskResponses);
                Assert.Equal(expected[i].Diagnostic.Name, entry.Key.Name);
                Assert.Equal((int)PerfTuneupStatusId.NoIssuesDetected, entry.Key.Status);
                Assert.Equal(2201, entry.Key.ResultCode);
                Assert.IsType(expected[i].Solution, Assert.Single(entry.Value));
            }
        }

        [Fact]
        public async Task RunDiagnosticAsyncWritesTheEventLogAndFailIdOfEachTaskResponse()
        {
            string logFile = CDXCmnData.GetInstance().LogOut.GetLogFileName();
            // A missing log counts as empty, so the read below starts at offset 0 and still sees
            // every line this run writes.
            long before = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;

            IList<BaseDiagnosticResult> results = await new PerfTuneupDiagnosticPackage().RunDiagnosticAsync(new PerfTuneUpRecycleBinTestDiagnostic());

            Assert.Equal(2201, Assert.Single(Assert.Single(results).TaskResponses).Key.ResultCode);
            // Only the text past the earlier length is searched, so entries left by earlier runs
            // or other tests cannot satisfy the checks below.
            string written = File.ReadAllText(logFile).Substring((int)before);
            Assert.Contains("Event log 135: Recycle Bin Diagnositc Test, status 0, code 2201", written);
            // The fail id is matched by its prefix only, and whatever follows the last dash is not
            // checked here.
            Assert.Contains("Software fail id SW-2201-0-", written);
        }

        [Fact]
        public async Task RunAllPerfTuneupDiagnosticsPrintsTheSystemFileCheckResultAsJson()
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assert.Single(await new PerfTuneupDiagnosticPackage().RunAllPerfTuneupDiagnostics());
            }
            finally
            {
                // Restored in finally, so a failing run does not leave later tests writing into
                // this StringWriter.
                Console.SetOut(console);
            }

            // The whole console output must parse as one JSON array with a single element, so any
            // other text written during the run makes this parse throw.
            JToken entry = Assert.Single(JArray.Parse(output.ToString()))["DiagnosticResponse"][0];
            Assert.Equal("SFC Diagnositc Test", (string)entry["TaskResponse"]["Name"]);
            Assert.Equal(0, (int)entry["TaskResponse"]["Status"]);
            Assert.Equal(2201, (int)entry["TaskResponse"]["ResultCode"]);
            Assert.Equal("No issues found during test execution.", (string)entry["TaskResponse"]["ErrorDescription"]);
            Assert.Equal("System File Check Solution", (string)entry["Solutions"][0]["Name"]);
        }
    }
}
