/*
 * Empties the recycle bin on the system drive and reports the outcome as one
 * PerfTuneupTaskResponse. RunSolutionAsync notes the start time and awaits EmptyRecycleBinAsync,
 * which returns 1 on success and -1 on failure or exception. That value picks the message, the
 * Completed or Failed status, and the internal code that PerfTuneUpCodeMapper turns into the
 * response's numeric code. The response is returned inside a PerfTuneupDiagnosticResult keyed to
 * this solution.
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
    public class PerfTuneupRecycleBinSolution: IPerfTuneupSolution
    {
        public string Name { get; }

        public string Description { get; }

        public int SolutionId { get; }

        public PerfTuneupRecycleBinSolution()
        {
            Name = "Recycle Bin Solution";
            Description = "This solution will empty up the recycle bin";
            SolutionId = (int)PefTuneupSolutionId.RecycleBin;
        }


        public async Task<BaseDiagnosticResult> RunSolutionAsync()
        {
            // Taken before the cleanup, so the reported start-to-end time includes it.
            DateTime startTime = DateTime.UtcNow;

            Guid taskResponseGuid;

            taskResponseGuid = new Guid();

            int RecycleBinCleanupTaskSucceeded = await EmptyRecycleBinAsync();
            
            try
            {
                // A fixed GUID identifies this solution's task response; the bool from TryParse is
                // not checked.
                Guid.TryParse("7eba4a18-368f-43df-b302-ba4c7671c5f2", out taskResponseGuid);

                // Success gives "022007" and failure gives "022008"; the leading "0" supplies the
                // prefix that the mapper's 022xxx pattern expects.
                PerfTuneUpCodeMapper codeMapper = new PerfTuneUpCodeMapper("0" + (RecycleBinCleanupTaskSucceeded == 1 ? "22007" : "22008"));
                CommonBL.Utilities.ReturnCodes.ReturnCode returnCode = codeMapper.GetReturnCode();

                PerfTuneupTaskResponse taskResponse = new PerfTuneupTaskResponse(Name,
                                                  Description,
                                                  RecycleBinCleanupTaskSucceeded == 1 ? "Recycle Bin cleanup executed successfully." : "Recycle Bin cleanup failed",
                                                  startTime,
                                                  DateTime.UtcNow,
                                                  taskResponseGuid,
                                                  "1.0.0.2",
                                                  RecycleBinCleanupTaskSucceeded == 1 ? PerfTuneupStatusId.Completed: PerfTuneupStatusId.Failed,
                                                  (Convert.ToInt32(returnCode.Code)),
                                                  SolutionType.PreScriptedFix);

                return new PerfTuneupDiagnosticResult(new Dictionary<TaskResponse, List<ISolution>>
                {
                    {taskResponse, new List<ISolution>() {this}}
                }, null);
            }
            catch (Exception)
            {
                // A failure while mapping or building the response is rethrown as is.
                throw;
            }

        }

        private async Task<int> EmptyRecycleBinAsync()
        {
            try
            {
                // When %systemdrive% expands to "C:", the path becomes "C:\$Recycle.bin"; the
                // verbatim literal keeps the backslash and dollar sign as written.
                string recycleBinPath = Environment.ExpandEnvironmentVariables("%systemdrive%") + @"\$Recycle.bin";

                return await FileSystemHelper.DeleteFileSystemObjectAsync(recycleBinPath, false) ? 1 : -1;
            }
            catch(Exception exc)
            {
                // Logs the exception text and reports -1, the same value as an unsuccessful
                // delete.
                CDXCmnData.GetInstance().LogOut.Error(0,
                                   string.Format("PerfTuneupTempFilesSolution EmptyRecycleBinAsync Exception : {0}  ", exc.Message));
                return -1;
            }
        }
    }
}
