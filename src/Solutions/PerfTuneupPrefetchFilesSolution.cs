/*
 * Clears the system prefetch folder and reports the outcome as one PerfTuneupTaskResponse.
 * RunSolutionAsync records the start time and runs PreFetchFilesCleanUpAsync, which yields 1 on
 * success and -1 otherwise. It uses that value to choose the message, status and internal return
 * code, and maps the code through PerfTuneUpCodeMapper. It then wraps the response, keyed to this
 * solution, in a PerfTuneupDiagnosticResult.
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
using Ixvevo.Bridge.Client.SDKs.FileSystemSDK;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions
{
    public class PerfTuneupPrefetchFilesSolution: IPerfTuneupSolution
    {
        public string Name { get; }

        public string Description { get; }

        public int SolutionId { get; }

        public PerfTuneupPrefetchFilesSolution()
        {
            Name = "Prefetch Files Solution";
            Description = "This solution will clean up the system prefetch files to free up disk space";
            SolutionId = (int)PefTuneupSolutionId.PrefetchFiles;
        }


        public async Task<BaseDiagnosticResult> RunSolutionAsync()
        {
            // Captured before the cleanup runs, so the start and end times in the response span
            // the deletion.
            DateTime startTime = DateTime.UtcNow;

            Guid taskResponseGuid;

            taskResponseGuid = new Guid();

            int prefetchFilesCleanupTaskSucceeded = await PreFetchFilesCleanUpAsync();
            
            try
            {
                // Each run reports under this fixed GUID; the result of the parse is ignored.
                Guid.TryParse("50a45c2f-6603-4719-8338-858a5d08099b", out taskResponseGuid);

                // Builds "022003" when the cleanup returned 1 and "022004" when it returned -1;
                // both match the mapper's 022xxx pattern.
                PerfTuneUpCodeMapper codeMapper = new PerfTuneUpCodeMapper("0" + (prefetchFilesCleanupTaskSucceeded == 1 ? "22003" : "22004"));
                CommonBL.Utilities.ReturnCodes.ReturnCode returnCode = codeMapper.GetReturnCode();

                PerfTuneupTaskResponse taskResponse = new PerfTuneupTaskResponse(Name,
                                                  Description,
                                                  prefetchFilesCleanupTaskSucceeded == 1 ? "Prefetch files cleanup executed successfully." : "Prefetch files cleanup failed",
                                                  startTime,
                                                  DateTime.UtcNow,
                                                  taskResponseGuid,
                                                  "1.0.0.2",
                                                  prefetchFilesCleanupTaskSucceeded == 1 ? PerfTuneupStatusId.Completed: PerfTuneupStatusId.Failed,
                                                  (Convert.ToInt32(returnCode.Code)),
                                                  SolutionType.PreScriptedFix);

                // The result maps the single task response to a list holding only this solution,
                // and the second argument is passed as null.
                return new PerfTuneupDiagnosticResult(new Dictionary<TaskResponse, List<ISolution>>
                {
                    {taskResponse, new List<ISolution>() {this}}
                }, null);
            }
            catch (Exception)
            {
                // Exceptions from the mapping or from building the response propagate unchanged to
                // the caller.
                throw;
            }
        }

        private async Task<int> PreFetchFilesCleanUpAsync()
        {
            try
            {
                // A true result from DeleteFileSystemObjectAsync becomes 1 and false becomes -1;
                // any exception is logged below and also becomes -1.
                return await FileSystemHelper.DeleteFileSystemObjectAsync(@"%WINDIR%\\Prefetch", false) ? 1 : -1;
            }
            catch(Exception exc)
            {
                CDXCmnData.GetInstance().LogOut.Error(0,
                                   string.Format("PerfTuneupTempFilesSolution PreFetchFilesCleanUpAsync Exception : {0}  ", exc.Message));
                return -1;
            }
        }
    }
}
