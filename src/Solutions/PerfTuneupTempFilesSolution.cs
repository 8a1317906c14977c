/*
 * Frees disk space by emptying the Windows temp folder and then deleting the local user temp
 * folder, reporting the outcome as one task response in a diagnostic result.
 * TemporaryFilesCleanUpAsync first runs EmptyFolder on %WINDIR%\Temp, then asks FileSystemHelper
 * to delete %LocalAppData%\Temp, and only that delete's boolean decides between 1 and -1.
 * EmptyFolder walks the tree recursively, deleting files and then subfolders, skipping anything
 * IsSymbolic flags as a reparse point and logging each failure without stopping. RunSolutionAsync
 * maps the flag to a return code, a message and a status.
 */
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Ixvevo.Bridge.Client.SDKs.FileSystemSDK;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions
{
    public class PerfTuneupTempFilesSolution : IPerfTuneupSolution
    {
		public string Name { get; }
		public string Description { get; }
		public int SolutionId { get; }

		public PerfTuneupTempFilesSolution()
        {
            Name = "Temporary Files Solution";
            Description = "This solution will clean up the system and local user temporary files to free up disk space";
            SolutionId = (int)PefTuneupSolutionId.TemporaryFiles;
        }

        /// <summary>
        /// Always throws NotSupportedException; this solution is only run through RunSolutionAsync.
        /// </summary>
        public Task<ISolution> GetSolutionAsync()
        {
            throw new NotSupportedException();
        }

		public async Task<BaseDiagnosticResult> RunSolutionAsync()
		{
			// Taken before cleanup begins so the reported time span covers both folder operations.
			DateTime startTime = DateTime.UtcNow;
			Guid Uid = new Guid();
			int result = await TemporaryFilesCleanUpAsync();
			try
			{
				
				Guid.TryParse("f0443ede-6473-4733-9810-4f070bdbf6c5", out Uid);

				// Result 1 builds "022001"; any other value builds "022002" before
				// PerfTuneUpCodeMapper turns it into a ReturnCode.
				var codemapper = new PerfTuneUpCodeMapper("0" + (result == 1 ? "22001" : "22002"));
				ReturnCode returnCode = codemapper.GetReturnCode();
				var response = new PerfTuneupTaskResponse(Name, Description
					, result == 1 ? "Temporary files cleanup executed successfully." : "Temporary files cleanup failed"
					, startTime, DateTime.UtcNow
					, Uid, "1.0.0.2"
					, result == 1 ? PerfTuneupStatusId.CompletedSuccess : PerfTuneupStatusId.CompletedFail
					, Convert.ToInt32(returnCode.Code), SolutionType.System);
				var solutions = new List<ISolution>() { this };
				return new PerfTuneupDiagnosticResult(new Dictionary<TaskResponse, List<ISolution>>() { { response, solutions } });

			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Any exception from either step is logged and turned into -1, so RunSolutionAsync always
		/// gets 1 or -1.
		/// </summary>
		private async Task<int> TemporaryFilesCleanUpAsync()
		{

			try
			{
				// ExpandEnvironmentVariables resolves %WINDIR% into a real path before
				// DirectoryInfo checks whether it exists.
				EmptyFolder(new DirectoryInfo(Environment.ExpandEnvironmentVariables(@"%WINDIR%\\Temp")));
				var result = await FileSystemHelper.DeleteFileSystemObjectAsync(@"%LocalAppData%\\Temp");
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
				CDXCmnData.GetInstance().LogOut.Error(0, String.Format("PerfTuneupTempFilesSolution TemporaryFilesCleanUpAsync Exception : {0}  ", e.Message));
				return -1;
			}
		}

		/// <summary>
		/// Empties a folder but keeps the folder itself. Returns true when at least one file or
		/// subfolder delete completed without throwing. A missing folder only logs a warning and
		/// returns false.
		/// </summary>
		private static bool EmptyFolder(DirectoryInfo directoryInfo)
		{
			bool IsCleaned = false;

			if (directoryInfo.Exists)
			{
				try
				{
					// Each file has its own try, so one locked file is logged and skipped while
					// the rest continue; errors from listing the folder itself fall to the outer
					// catch and end processing of this folder.
					foreach (FileInfo file in directoryInfo.GetFiles())
					{
						try
						{
							if (IsSymbolic(file.FullName))
							{
								CDXCmnData.GetInstance().LogOut.Warn(0, String.Format("PerfTuneupTempFilesSolution, File : {0} Not deleted cause it is symbolic link ", file.Name));
							}
							else
							{
								CDXCmnData.GetInstance().LogOut.Warn(0, String.Format("PerfTuneupTempFilesSolution, File to delete {0} ", file.Name));
								file.Delete();
								IsCleaned = true;
							}
						}
						catch (Exception ex)
						{
							CDXCmnData.GetInstance().LogOut.Error(0, String.Format("PerfTuneupTempFilesSolution EmptyFolder() Method Invoking file.Delete for file {0} Exception : {1}  ",file.Name, ex.Message));
						}
						
					}

					// Subfolders are handled after the files, and each is emptied recursively
					// before Directory.Delete, which fails on a non-empty directory; if anything
					// inside survived, that failure is logged and the subfolder stays.
					foreach (DirectoryInfo subfolder in directoryInfo.GetDirectories())
					{
						try
						{
							// Reparse-point subfolders are skipped without recursing, so the walk
							// never follows a link or junction out of the temp tree.
							if (IsSymbolic(subfolder.FullName))
							{
								CDXCmnData.GetInstance().LogOut.Warn(0, String.Format("PerfTuneupTempFilesSolution, subfolder : {0} Not deleted cause it is symbolic link ", subfolder.Name));
							}
							else
							{
								CDXCmnData.GetInstance().LogOut.Normal(0, String.Format("PerfTuneupTempFilesSolution, EmptyFolder() -folder to delete: {0} ", subfolder.FullName));
								EmptyFolder(subfolder);
								Directory.Delete(subfolder.FullName);
								IsCleaned = true;
							}
						}

						catch (Exception ex)
						{
							CDXCmnData.GetInstance().LogOut.Error(0, String.Format("PerfTuneupTempFilesSolution EmptyFolder() Method Invoking file.Delete for subfolder {0} Exception : {1}  ", subfolder.Name, ex.Message));
						}
					}
				}
				catch (Exception ex)
				{
					CDXCmnData.GetInstance().LogOut.Error(0, String.Format("PerfTuneupTempFilesSolution Exception : {0}  ", ex.Message));
				}
			}
			else
			{
				CDXCmnData.GetInstance().LogOut.Warn(0, String.Format("PerfTuneupTempFilesSolution, EmptyFolder() -Directory {0} was not found", directoryInfo.FullName));
			}

			return IsCleaned;
		}

		/// <summary>
		/// Checks the ReparsePoint attribute, so junctions and other reparse points count as
		/// symbolic too; FileInfo reads attributes for directory paths as well as files.
		/// </summary>
		public static bool IsSymbolic(string path)
		{
			FileInfo pathInfo = new FileInfo(path);
			return pathInfo.Attributes.HasFlag(FileAttributes.ReparsePoint);
		}
	}
}
