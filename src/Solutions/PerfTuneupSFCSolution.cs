/*
 * Runs sfc.exe with /scannow through the launcher and reports the outcome as one task response
 * inside a diagnostic result. RunSolutionAsync awaits SystemFileCheckerUtilityAsync, which yields
 * 1 only when the process reports a positive PID and exit code 0, and -1 otherwise, including when
 * launching throws. That flag picks the code handed to PerfTuneUpCodeMapper, the message text and
 * the status. GetSolutionAsync is not supported here.
 */
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Ixvevo.Bridge.Client.SDKs.FileSystemSDK;
using Ixvevo.Bridge.Client.SDKs.LauncherSDK;
using Ixvevo.Bridge.Client.SDKs.LauncherSDK.Structs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions
{
    public class PerfTuneupSFCSolution : IPerfTuneupSolution
    {
		public string Name { get; }
		public string Description { get; }
		public int SolutionId { get; }

		public PerfTuneupSFCSolution()
        {
            Name = "System File Check Solution";
            Description = "This solution will execute the windows system file checker (SFC.exe) in order scan and try to repair missing or corrupted system files";
            SolutionId = (int)PefTuneupSolutionId.SystemFileCheck;
        }

        /// <summary>
        /// Always throws NotSupportedException, so callers must go through RunSolutionAsync
        /// instead.
        /// </summary>
        public Task<ISolution> GetSolutionAsync()
        {
            throw new NotSupportedException();
        }

		public async Task<BaseDiagnosticResult> RunSolutionAsync()
		{
			// Taken before the check starts, so the start and end times passed to the response
			// span the whole SFC run.
			DateTime startTime = DateTime.UtcNow;
			Guid Uid = new Guid();
			// The helper catches its own exceptions and returns -1, so a failed launch still
			// produces a CompletedFail response rather than an exception.
			int result = await SystemFileCheckerUtilityAsync();
			try
			{
				
				Guid.TryParse("e763856e-20a2-4ea8-ab1d-100453de52f0", out Uid);

				// The code string is "0" plus a suffix: result 1 gives "022005", and any other
				// value gives "022006".
				var codemapper = new PerfTuneUpCodeMapper("0" + (result == 1 ? "22005" : "22006"));
                ReturnCode returnCode = codemapper.GetReturnCode();
				
				var response = new PerfTuneupTaskResponse(Name, Description
					, result == 1 ? "SFC executed successfully." : "SFC execution failed"
					, startTime, DateTime.UtcNow
					, Uid, "1.0.0.2"
					, result == 1 ? PerfTuneupStatusId.CompletedSuccess : PerfTuneupStatusId.CompletedFail 
					, Convert.ToInt32(returnCode.Code), SolutionType.System);
				// The result maps the single response to a list holding only this solution
				// instance.
				var solutions = new List<ISolution>() { this };
				return new PerfTuneupDiagnosticResult(new Dictionary<TaskResponse, List<ISolution>>() { { response, solutions } });

			}
			catch (Exception)
			{
				throw;
			}

		}

		/// <summary>
		/// Returns 1 or -1 rather than a bool so RunSolutionAsync can compare it with 1.
		/// </summary>
		private async Task<int> SystemFileCheckerUtilityAsync()
		{
			bool CleanupResult = false;
			try
			{
				LauncherResult<LauncherCreateProcessResult> result = await LauncherHelper.CreateProcessAsSystem(@"%WINDIR%\\system32\\sfc.exe", @"/scannow", true, true);
				// The exit code is read only when a positive PID was reported; a launch without a
				// PID leaves CleanupResult false and gives -1.
				if (result.Result.LaunchedPid > 0)
				{
					// Successful
					if (result.Result.ProcessExitEode == 0)
					{
						CleanupResult = true;
					}
				}
				return CleanupResult ? 1 : -1;
			}
			catch (Exception ex)
			{
				// Logs the message and returns -1, which the caller cannot tell apart from SFC
				// exiting with a nonzero code.
				CDXCmnData.GetInstance().LogOut.Error(0, String.Format("PerfTuneupTempFilesSolution SystemFileCheckerUtilityAsync Exception : {0}  ", ex.Message));
				return -1;
			}
		}
	}
}
