using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions;
using HP.Vision.Models.CDX;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Diagnostics
{
    /// <summary>
    /// Temporary files Diagnostic to check for temporary files test results and execute corrective actions if needed
    /// </summary>
    public class PerfTuneUpTempFilesTestDiagnostic : IPerfTuneupDiagnostic
    {
        /// <summary>
        /// Diagnostic constructor
        /// </summary>
        public PerfTuneUpTempFilesTestDiagnostic()
        {
            Name = "Temporary File Diagnositc Test";
            Description = "This made Temp File Check before clean up temporary files";
            this.DiagnosticId = (int)PefTuneupDiagnosticId.TemporaryFiles;
            // Version(1,55) has undefined build and revision, so it sorts below 1.55.0.
            MinimumFusionVersion = new Version(1,55);
        }

        #region IDiagnostic methods and fields

        /// <summary>
        /// Diagnostic display name
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Diagnostic description
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Diagnostic unique identifier
        /// </summary>
        public int DiagnosticId { get; }

        /// <summary>
        /// Minimum fusion version supported
        /// </summary>
        public Version MinimumFusionVersion { get; set; }

        /// <summary>
        /// Diagnostic method used to execute Diagnostic Car test Generic
        /// </summary>
        /// <returns>Diagnostic Results</returns>
        async Task<BaseDiagnosticResult> IDiagnostic.RunDiagnosticAsync()
        {
            // Kept outside Task.Run and filled by the task.
            Dictionary<TaskResponse, List<ISolution>> TaskResponses = new Dictionary<TaskResponse, List<ISolution>>();
            List<ISolution> solutionList = new List<ISolution>();
            try
            {
                // TempFileTest is synchronous; Task.Run moves it off the caller's thread and
                // awaiting it routes faults to the outer catch.
                return await Task.Run(() =>
                {
                    //Execute issue detector Class
                    try
                    {
                        IPerfTuneupSolution solution;
                        PerfTuneupTaskResponse taskResponse;
                        TempFileTest(out taskResponse, out solution);
                        if (solution != null)
                        {
                            solutionList.Add(solution);
                        }

                        // One response yields one dictionary entry whose list holds the solution
                        // when present.
                        TaskResponses.Add(taskResponse, solutionList);
                        var issueDetectorResult = new PerfTuneupDiagnosticResult(TaskResponses, null);
                        return issueDetectorResult;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                });
            }
            catch
            {
                // A failure reaches the caller; an empty result would hide it.
                throw;
            }
        }

        /// <summary>
        /// Method to execute temporary files Detector to verify the temporary files test results
        /// </summary>
        /// <param name="taskResponse"></param>
        /// <param name="solution"></param>
        /// <returns></returns>
        private int TempFileTest(out PerfTuneupTaskResponse taskResponse, out IPerfTuneupSolution solution)
        {
            // Assigned before the try so the solution is returned with every response.
            solution = new PerfTuneupTempFilesSolution();
            PerfTuneupStatusId status;
            DateTime startTimeUTC = DateTime.UtcNow;
            // Remains IssueDetected unless serialization completes.
            status = PerfTuneupStatusId.IssueDetected;
            string testVersion = string.Empty;
            Guid uid;
            try
            {
                var diagnosticCDX = new CDXDataContract
                {
                    CoreData = new CoreData
                    {
                        TestName = "FactoryPerformanceTuneUpTempFileTest",
                        TestID = Guid.Empty.ToString(),
                        Result = PerfTunepOverallResult.Successful.ToString(),
                        ReturnCode = 2201,  //The illustration is that this test was a success so it returned a Good Return Code
                        ReturnMessage = "No issues found during test execution.",
                        TestVersion = "1.0.0.1"
                    }
                };
                //Create the Test Result
                diagnosticCDX.Serialize();
                // With the fixed record above, this branch always reports no issues.
                status = PerfTuneupStatusId.NoIssuesDetected;

                testVersion = diagnosticCDX.CoreData.TestVersion;

                // Parsing the text of Guid.Empty always succeeds, so uid is the all-zero Guid.
                Guid.TryParse(diagnosticCDX.CoreData.TestID, out uid);
                // A leading zero is added: 2201 becomes "02201"; the mapper instance is discarded.
                new ReturnCodeMapper("0" + diagnosticCDX.CoreData.ReturnCode.ToString(), DiagnosticModule.Perfotune);     //Create a return code

                taskResponse = new PerfTuneupTaskResponse(Name, Description, "No issues found during test execution.", startTimeUTC, DateTime.UtcNow, uid, testVersion,
                     status, diagnosticCDX.CoreData.ReturnCode, SolutionType.Corrective);
            }
            catch (Exception)
            {
                throw;
            }

            // Discarded by RunDiagnosticAsync; the status travels in taskResponse.
            return (int)status;
        }

        /// <summary>
        /// Get Return Code
        /// </summary>
        /// <param name="returncode"></param>
        /// <returns></returns>
        private ReturnCode GetReturnCode(string returncode)
        {
            // Null or empty input yields null.
            ReturnCode retCode = null;
            if (!string.IsNullOrEmpty(returncode))
            {
                var returnCode = new ReturnCodeMapper(returncode, DiagnosticModule.Perfotune);
                // Lookup uses the namespace-qualified type name.
                retCode = returnCode.GetReturnCodeforTest(this.GetType().ToString());
            }
            return retCode;
        }

        #endregion IDiagnostic methods and fields
    }
}
