/*
 * Runs SWPerfTuneup diagnostics and collects each one's BaseDiagnosticResult into a list. One
 * diagnostic can be run with event-log writing and a fail id generated for each task response. A
 * caller's list can be run one after another, or the fixed built-in set can be run and its results
 * printed as JSON.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Diagnostics;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Newtonsoft.Json;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL
{
    public class PerfTuneupDiagnosticPackage : BaseDiagnosticPackage
    {
        public PerfTuneupDiagnosticPackage()
        {
            Name = "PerfTuneup Diagnostic Package";
            Module = DiagnosticModule.SWPerfTuneup;

        }


        public async Task<IList<BaseDiagnosticResult>> RunDiagnosticAsync(IPerfTuneupDiagnostic perfTuneupDiagnostic)
        {
            IList<BaseDiagnosticResult> results = new List<BaseDiagnosticResult>();
            BaseDiagnosticResult result = await perfTuneupDiagnostic.RunDiagnosticAsync();
            results.Add(result);
            new EventClass(result.DiagnosticResponse);
            ResultManager resultManager = new ResultManager(result);
            // The loop runs once per task response key. Each pass calls WriteResultsToEventLog
            // with the same argument and generates a fail id for that key.
            foreach (TaskResponse taskResponse in result.TaskResponses.Keys)
            {
                resultManager.WriteResultsToEventLog(135);
                FailIdHelper.GenerateSoftwareFailId(taskResponse);
            }

            return results;
        }

        public async Task<IList<BaseDiagnosticResult>> RunDiagnostics(IList<IPerfTuneupDiagnostic> diagnostics)
        {
            IList<BaseDiagnosticResult> results = new List<BaseDiagnosticResult>();
            // Each diagnostic is awaited before the next one starts, so results keep the input
            // order. An empty list yields an empty list, and an exception from any diagnostic ends
            // the loop and propagates.
            foreach (IPerfTuneupDiagnostic SWPerfTuneupDiagnostic in diagnostics)
            {
                BaseDiagnosticResult result = await SWPerfTuneupDiagnostic.RunDiagnosticAsync();
                results.Add(result);
            }

            return results;
        }

        public async Task<IList<BaseDiagnosticResult>> RunAllPerfTuneupDiagnostics()
        {

            IList<BaseDiagnosticResult> results = new List<BaseDiagnosticResult>();
            // The built-in set holds only the system file check diagnostic.
            IList<IPerfTuneupDiagnostic> diagnostics = new List<IPerfTuneupDiagnostic>();
            PerfTuneUpSFCTestDiagnostic _fileSystemDiagnostic = new PerfTuneUpSFCTestDiagnostic();
            diagnostics.Add(_fileSystemDiagnostic);
            
            foreach (IPerfTuneupDiagnostic SWPerfTuneupDiagnostic in diagnostics)
            {
                BaseDiagnosticResult result = await SWPerfTuneupDiagnostic.RunDiagnosticAsync();
                results.Add(result);
            }
            // Serializes the whole result list with Json.NET and writes it to standard output
            // before returning it.
            Console.WriteLine(JsonConvert.SerializeObject(results));

            return results;
        }
    }
}
