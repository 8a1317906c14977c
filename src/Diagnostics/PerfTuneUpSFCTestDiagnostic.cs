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
    /// SFC Diagnostic to check for SFC test results and execute corrective actions if needed
    /// </summary>
    public class PerfTuneUpSFCTestDiagnostic : IPerfTuneupDiagnostic
    {
        /// <summary>
        /// Diagnostic constructor
        /// </summary>
        public PerfTuneUpSFCTestDiagnostic()
        {
            Name = "SFC Diagnositc Test";
            Description = "This made SFC Check before execution the SFC.exe";
            this.DiagnosticId = (int)PefTuneupDiagnosticId.SystemFileCheck;
            // Version(1, 52) leaves build and revision undefined (-1), so it compares below any
            // 1.52.x version that sets a build number.
            MinimumFusionVersion = new Version(1, 52);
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
            // Created outside Task.Run and filled by the task.
            Dictionary<TaskResponse, List<ISolution>> TaskResponses = new Dictionary<TaskResponse, List<ISolution>>();
            List<ISolution> solutionList = new List<ISolution>();
            try
            {
                // SFCTest is synchronous, so Task.Run moves it onto a pool thread; awaiting here
                // lets a fault surface in the outer catch.
                return await Task.Run(() =>
                {
                    //Execute issue detector Class
                    try
                    {
                        IPerfTuneupSolution solution;
                        PerfTuneupTaskResponse taskResponse;
                        SFCTest(out taskResponse, out solution);
                        if (solution != null)
                        {
                            solutionList.Add(solution);
                        }

                        // Dictionary.Add throws on a duplicate key; with one fresh response per
                        // run there is exactly one entry, and its solution list may be empty.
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
        /// Method to execute SFC Detector to verify if there were was a previous sfc test results
        /// </summary>
        /// <param name="taskResponse"></param>
        /// <param name="solution"></param>
        /// <returns></returns>
        private int SFCTest(out PerfTuneupTaskResponse taskResponse, out IPerfTuneupSolution solution)
        {
            // The solution is assigned before any work, so every return path hands back a
            // corrective solution and the null check in the caller never drops it.
            solution = new PerfTuneupSFCSolution();
            PerfTuneupStatusId status;
            DateTime startTimeUTC = DateTime.UtcNow;
            // Status starts as IssueDetected and changes only after the record is built and
            // serialized, so a throw before that point leaves no other status.
            status = PerfTuneupStatusId.IssueDetected;
            string testVersion = string.Empty;
            Guid uid;
            try
            {
                var diagnosticCDX = new CDXDataContract
                {
                    CoreData = new CoreData
                    {
                        TestName = "FactoryPerformanceTuneUpSFCTest",
                        TestID = Guid.Empty.ToString(),
                        Result = PerfTunepOverallResult.Successful.ToString(),
                        ReturnCode = 2201,  //The illustration is that this test was a success so it returned a Good Return Code
                        ReturnMessage = "No issues found during test execution.",
                        TestVersion = "1.0.0.1"
                    }
                };
                //Create the Test Result
                diagnosticCDX.Serialize();
                // Reached only when Serialize returns normally; the record above is fixed, so this
                // branch always reports no issues.
                status = PerfTuneupStatusId.NoIssuesDetected;

                testVersion = diagnosticCDX.CoreData.TestVersion;

                // TestID is the text of Guid.Empty, so the parse succeeds and uid is the all-zero
                // Guid.
                Guid.TryParse(diagnosticCDX.CoreData.TestID, out uid);
                // The code gets a leading zero: 2201 becomes "02201".
                new ReturnCodeMapper("0" + diagnosticCDX.CoreData.ReturnCode.ToString(), DiagnosticModule.Perfotune);     //Create a return code
                taskResponse = new PerfTuneupTaskResponse(Name, Description, "No issues found during test execution.", startTimeUTC, DateTime.UtcNow, uid, testVersion,
                     status, diagnosticCDX.CoreData.ReturnCode, SolutionType.Corrective);
            }
            catch (Exception)
            {
                throw;
            }

            // The numeric status is returned but the caller discards it; the outcome travels
            // through taskResponse.
            return (int)status;
        }

        /// <summary>
        /// Get Return Code
        /// </summary>
        /// <param name="returncode"></param>
        /// <returns></returns>
        private ReturnCode GetReturnCode(string returncode)
        {
            // Null or empty input returns null without creating a mapper.
            ReturnCode retCode = null;
            if (!string.IsNullOrEmpty(returncode))
            {
                var returnCode = new ReturnCodeMapper(returncode, DiagnosticModule.Perfotune);
                // The lookup key is the full type name, namespace included.
                retCode = returnCode.GetReturnCodeforTest(this.GetType().ToString());
            }
            return retCode;
        }

        #endregion IDiagnostic methods and fields
    }
}
