/*
 * Enables Storage Sense for the current user by writing a DWORD value under the StorageSense
 * policy key in HKEY_CURRENT_USER, then reports the outcome as one task response inside a
 * diagnostic result. RunSolutionAsync awaits EnableStorageSenseAsync, which turns the registry
 * helper's boolean into 1 or -1 and turns any exception into a logged -1. That flag chooses the
 * code passed to PerfTuneUpCodeMapper, the message and the completion status. GetSolutionAsync is
 * not supported.
 */
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Ixvevo.Bridge.Client.SDKs.FileSystemSDK;
using Ixvevo.Bridge.Client.SDKs.LauncherSDK;
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK;
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions
{
	public class PerfTuneupStorageSenseSolution : IPerfTuneupSolution
	{
		public string Name { get; }
		public string Description { get; }
		public int SolutionId { get; }

		public PerfTuneupStorageSenseSolution()
        {
            Name = "Enable Storage Sense Solution";
            Description = "This solution will enable storage sense registry key";
			SolutionId = (int)PefTuneupSolutionId.StorageSense;
        }

        /// <summary>
        /// Always throws NotSupportedException, so only RunSolutionAsync is usable on this
        /// solution.
        /// </summary>
        public Task<ISolution> GetSolutionAsync()
        {
            throw new NotSupportedException();
        }

		public async Task<BaseDiagnosticResult> RunSolutionAsync()
		{
			// Captured before the registry write so the response's start and end times cover it.
			DateTime startTime = DateTime.UtcNow;
			Guid Uid = new Guid();
			// Awaited outside the try; the helper already swallows its exceptions, so it returns
			// -1 instead of throwing.
			int result = await EnableStorageSenseAsync();
			try
			{
				
				Guid.TryParse("06915831-8809-4472-a4c0-06be43267149", out Uid);

				// Result 1 builds "022035"; any other value builds "022036"; the mapped code is
				// then converted to an int for the response.
				var codemapper = new PerfTuneUpCodeMapper("0" + (result == 1 ? "22035" : "22036"));
				ReturnCode returnCode = codemapper.GetReturnCode();
				
				var response = new PerfTuneupTaskResponse(Name, Description
					, result == 1 ? "Enable Storage Sense executed successfully." : "Enable Storage Sense executed with errors"
					, startTime, DateTime.UtcNow
					, Uid, "1.0.0.2"
					, result == 1 ? PerfTuneupStatusId.CompletedSuccess : PerfTuneupStatusId.CompletedFail
					, Convert.ToInt32(returnCode.Code), SolutionType.System);
				// The diagnostic result pairs the single response with a list containing just this
				// solution.
				var solutions = new List<ISolution>() { this };
				return new PerfTuneupDiagnosticResult(new Dictionary<TaskResponse, List<ISolution>>() { { response, solutions } });

			}
			catch (Exception)
			{
				throw;
			}

		}

		/// <summary>
		/// Returns 1 when the write helper reports success and -1 on a false result or an
		/// exception.
		/// </summary>
		private async Task<int> EnableStorageSenseAsync()
		{
			try
			{
				// Writes the value named "01" as REG_DWORD with data 1 under StoragePolicy; the
				// helper's boolean is the only success signal checked.
				bool result = await WindowsRegistryHelper.WriteRegistryValueAsync("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\StorageSense\\Parameters\\StoragePolicy", "01", RegistryValueDataTypes.RegDword, 1);
				if (result)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
			catch (Exception e)
			{
				// The exception message is logged and the method returns -1, the same as a failed
				// write.
				CDXCmnData.GetInstance().LogOut.Error(0, String.Format("PerfTuneupTempFilesSolution EnableStorageSenseAsync Exception : {0}  ", e.Message));
				return -1;
			}
		}
	}
}
