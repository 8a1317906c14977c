/*
 * Disables and stops the wsearch Windows service and reports the outcome as one
 * PerfTuneupTaskResponse. RunSolutionAsync records the start time and awaits
 * DisableSearchIndexingAsync, which returns 1 or -1. It uses that value to choose the message, the
 * Completed or Failed status and the internal code, which is mapped through PerfTuneUpCodeMapper.
 * The response is then returned in a PerfTuneupDiagnosticResult keyed to this solution.
 */
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Diagnostics;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes;
using Ixvevo.Bridge.Client.SDKs.WindowsNTSDK;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions
{
    public class PerfTuneupSearchIndexingSolution: IPerfTuneupSolution
    {
        /// <summary>
        /// The start-mode value handed to SetNTServiceStartupTypeAsync for the wsearch service.
        /// </summary>
        private const ulong DisabledStartMode = 4;

        public string Name { get; }

        public string Description { get; }

        public int SolutionId { get; }

        public PerfTuneupSearchIndexingSolution()
        {
            Name = "Disable Search Indexing Solution";
            Description = "This solution will stop wsearch windows service";
            SolutionId = (int)PefTuneupSolutionId.SearchIndexing;
        }


        public async Task<BaseDiagnosticResult> RunSolutionAsync()
        {
            // Captured before the service calls, so the response's time span covers them.
            DateTime startTime = DateTime.UtcNow;

            Guid taskResponseGuid;

            taskResponseGuid = new Guid();

            int DisableSearchIndexingTaskSucceeded = await DisableSearchIndexingAsync();
            
            try
            {
                // A fixed GUID for this solution's task response; a failed parse is not checked.
                Guid.TryParse("cd374fdd-f453-41d1-a0e8-ca5a325c0619", out taskResponseGuid);

                // A result of 1 produces "022033" and -1 produces "022034"; both fit the mapper's
                // 022xxx lookup pattern.
                PerfTuneUpCodeMapper codeMapper = new PerfTuneUpCodeMapper("0" + (DisableSearchIndexingTaskSucceeded == 1 ? "22033" : "22034"));
                CommonBL.Utilities.ReturnCodes.ReturnCode returnCode = codeMapper.GetReturnCode();

                PerfTuneupTaskResponse taskResponse = new PerfTuneupTaskResponse(Name,
                                                  Description,
                                                  DisableSearchIndexingTaskSucceeded == 1 ? "Disable Search Indexing executed successfully." : "Disable Search Indexing executed with errors",
                                                  startTime,
                                                  DateTime.UtcNow,
                                                  taskResponseGuid,
                                                  "1.0.0.2",
                                                  DisableSearchIndexingTaskSucceeded == 1 ? PerfTuneupStatusId.Completed: PerfTuneupStatusId.Failed,
                                                  (Convert.ToInt32(returnCode.Code)),
                                                  SolutionType.PreScriptedFix);

                return new PerfTuneupDiagnosticResult(new Dictionary<TaskResponse, List<ISolution>>
                {
                    {taskResponse, new List<ISolution>() {this}}
                }, null);
            }
            catch (Exception)
            {
                // Errors from mapping or building the response go to the caller unchanged.
                throw;
            }

        }

        private async Task<int> DisableSearchIndexingAsync()
        {
            try
            {
                // Runs before the stop, and its outcome counts only if it throws; a throw jumps to
                // the catch and yields -1 without trying the stop.
                await WindowsNTHelper.SetNTServiceStartupTypeAsync("wsearch", DisabledStartMode);
                // Only whether StopNTServiceAsync returns true decides between 1 and -1.
                return await WindowsNTHelper.StopNTServiceAsync("wsearch") ? 1:-1;
            }
            catch(Exception exc)
            {
                // Logs the exception message and reports -1, the same as a failed stop.
                CDXCmnData.GetInstance().LogOut.Error(0,
                                   string.Format("PerfTuneupTempFilesSolution DisableSearchIndexingAsync Exception : {0}  ", exc.Message));
                return -1;
            }
        }
    }
}
