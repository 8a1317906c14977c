// The support client's part, played by a console program: runs the module's diagnostics, their
// solutions, one web browser clean-up, or requests to the task item, and prints the results.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using HP.Vision.Models.CDX;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Diagnostics;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions;
using Newtonsoft.Json;

/// <summary>
/// Exit codes: 0 after a recognised command finishes, 2 when the command or its arguments are not
/// recognised (usage goes to standard error), and 1 when any exception escapes, with only its
/// message printed.
/// </summary>
public static class Program
{
    private const string Usage = @"usage: PerfTuneupHost COMMAND
  diagnose [ID...]            no ID: RunAllPerfTuneupDiagnostics; one ID: RunDiagnosticAsync; several: RunDiagnostics
  fix ID                      run diagnostic ID, then every solution that it hands back
  browser BROWSER SUBFOLDER   web browsers clean-up: IE|Chrome|Firefox, History|Cookies|Cache|IE
  request TASKNAME [STARTTIME...]  send requests to the task item CISWPerfTuneup
IDs: 0 SFC, 1 temporary files, 2 prefetch, 3 recycle bin, 4 web browsers, 5 search indexing, 6 storage sense";

    public static async Task<int> Main(string[] args)
    {
        try
        {
            return await RunAsync(args);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("error: " + e.Message);
            return 1;
        }
    }

    private static async Task<int> RunAsync(string[] args)
    {
        var package = new PerfTuneupDiagnosticPackage();
        string command = args.Length > 0 ? args[0] : string.Empty;
        List<IPerfTuneupDiagnostic> diagnostics;
        // A bare "diagnose" prints nothing itself; only "diagnose" with IDs reaches the next
        // branch, so Skip(1) there is never empty.
        if (command == "diagnose" && args.Length == 1)
        {
            await package.RunAllPerfTuneupDiagnostics();
        }
        else if (command == "diagnose" && TryGetDiagnostics(args.Skip(1), out diagnostics))
        {
            // "diagnose 1" takes RunDiagnosticAsync and "diagnose 1 3" takes RunDiagnostics.
            // "diagnose 1 1" passes the same instance twice, and an unknown ID drops to usage with
            // exit code 2.
            Print(diagnostics.Count == 1 ? await package.RunDiagnosticAsync(diagnostics[0]) : await package.RunDiagnostics(diagnostics));
        }
        else if (command == "fix" && args.Length == 2 && TryGetDiagnostics(args.Skip(1), out diagnostics))
        {
            // The diagnostic's own result is not printed, only each solution's result, one after
            // another in dictionary order; a result with no task responses prints nothing and
            // still exits 0.
            foreach (BaseDiagnosticResult result in await package.RunDiagnostics(diagnostics))
            {
                foreach (ISolution solution in result.TaskResponses.Values.SelectMany(solutions => solutions))
                {
                    Print(await solution.RunSolutionAsync());
                }
            }
        }
        else if (command == "browser" && args.Length == 3
            && Enum.TryParse(args[1], out PerfTuneupWebBrowsersSolution.WebBrowsers browser) && Enum.IsDefined(browser)
            && Enum.TryParse(args[2], out PerfTuneupWebBrowsersSolution.SubFolders subFolder) && Enum.IsDefined(subFolder))
        {
            Print(await new PerfTuneupWebBrowsersSolution(browser, subFolder).RunSolutionAsync());
        }
        else if (command == "request" && args.Length >= 2)
        {
            Request(args[1], args.Skip(2).ToList());
        }
        else
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// A fresh instance of every diagnostic is built on each call. The first unknown ID returns
    /// false and leaves a partial list, which callers ignore.
    /// </summary>
    private static bool TryGetDiagnostics(IEnumerable<string> ids, out List<IPerfTuneupDiagnostic> diagnostics)
    {
        var all = new List<IPerfTuneupDiagnostic>
        {
            new PerfTuneUpSFCTestDiagnostic(), new PerfTuneUpTempFilesTestDiagnostic(), new PerfTuneUpPrefetchFilesTestDiagnostic(),
            new PerfTuneUpRecycleBinTestDiagnostic(), new PerfTuneUpWebBrowsersTestDiagnostic(),
            new PerfTuneUpSearchIndexingTestDiagnostic(), new PerfTuneUpStorageSenseTestDiagnostic()
        };
        diagnostics = new List<IPerfTuneupDiagnostic>();
        foreach (string id in ids)
        {
            // IDs are compared as exact text with DiagnosticId, not list positions, so "01" does
            // not match 1.
            IPerfTuneupDiagnostic diagnostic = all.FirstOrDefault(d => d.DiagnosticId.ToString() == id);
            if (diagnostic == null)
            {
                return false;
            }
            diagnostics.Add(diagnostic);
        }
        return true;
    }

    private static void Request(string taskName, List<string> startTimes)
    {
        // One item serves every request, so any state it keeps carries from one start time to the
        // next.
        var item = new CISWPerfTuneup();
        var completed = new ManualResetEventSlim();
        object notification = null;
        // The handler may run on another thread; the event makes the main loop wait for it and
        // then read the captured data.
        item.LogEventSender.Notify += (sender, e) =>
        {
            notification = e.ResultItem.Data;
            completed.Set();
        };
        // With no start times, DefaultIfEmpty yields one null, so exactly one request goes out
        // with StateInfo null. "request T a b" sends two requests.
        foreach (string startTime in startTimes.DefaultIfEmpty(null))
        {
            var request = new CDXDataContract();
            request.CoreData.TaskName = taskName;
            request.CoreData.StateInfo = startTime == null ? null : new StateInfo { StartTime = startTime };
            item.UpdateRequestFromExternal(request);
            item.PerformRequest();
            CDXDataContract response = item.GetOutGoingContract();
            Console.WriteLine("response: " + JsonConvert.SerializeObject(response, Formatting.Indented));
            // As the client's task sequencer does, the work's completion is awaited before the next request.
            if (response.CoreData.UIRendering.MessageID == "Label_Message_tempTask_started")
            {
                // Wait returns false after 30 s, and the loop then goes on to the next request
                // without a notification.
                Console.WriteLine(completed.Wait(TimeSpan.FromSeconds(30)) ? "notification: " + JsonConvert.SerializeObject(notification, Formatting.Indented) : "no completion notification within 30 s");
                // Reset so the Set from this run cannot satisfy the next request's wait.
                completed.Reset();
            }
        }
    }

    private static void Print(IEnumerable<BaseDiagnosticResult> results)
    {
        foreach (BaseDiagnosticResult result in results)
        {
            Print(result);
        }
    }

    private static void Print(BaseDiagnosticResult result)
    {
        // TaskResponses is JsonIgnore'd, so the output shows its pairs through the
        // DiagnosticResponse list instead.
        Console.WriteLine(JsonConvert.SerializeObject(result, Formatting.Indented));
    }
}
