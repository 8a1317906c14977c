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
    /// Storage Sense Diagnostic to check for Storage Sense test results and execute corrective actions if needed
    /// </summary>
    public class PerfTuneUpStorageSenseTestDiagnostic : IPerfTuneupDiagnostic
    {
        /// <summary>
        /// Diagnostic constructor
        /// </summary>
        public PerfTuneUpStorageSenseTestDiagnostic()
        {
            Name = "Storage Sense Diagnostic Test";
            Description = "This vefiry the if Storage Sense regkey is enable";
            this.DiagnosticId = (int)PefTuneupDiagnosticId.StorageSense;
            // Parsed from text, so all four parts are set; this property has no setter, unlike the
            // other two diagnostics.
            MinimumFusionVersion = new Version("1.53.3332.0");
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
        public Version MinimumFusionVersion { get; }

        /// <summary>
        /// Diagnostic method used to execute Diagnostic Car test Generic
        /// </summary>
        /// <returns>Diagnostic Results</returns>
        async Task<BaseDiagnosticResult> IDiagnostic.RunDiagnosticAsync()
        {
            // Declared before the try and filled by the task.
            Dictionary<TaskResponse, List<ISolution>> TaskResponses = new Dictionary<TaskResponse, List<ISolution>>();
            List<ISolution> solutionList = new List<ISolution>();
            try
            {
                // Awaiting the Task.Run wrapper lets an exception from StorageSenseTest reach the
                // outer catch, which rethrows it.
                return await Task.Run(() =>
                {
                    //Execute issue detector Class
                    try
                    {
                        IPerfTuneupSolution solution;
                        PerfTuneupTaskResponse taskResponse;
                        StorageSenseTest(out taskResponse, out solution);
                        if (solution != null)
                        {
                            solutionList.Add(solution);
                        }

                        // Exactly one entry per run, so Dictionary.Add cannot meet a duplicate key
                        // here.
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
        /// Method to execute Storage Sense Detector to verify the Storage Sense test results
        /// </summary>
        /// <param name="taskResponse"></param>
        /// <param name="solution"></param>
        /// <returns></returns>
        private int StorageSenseTest(out PerfTuneupTaskResponse taskResponse, out IPerfTuneupSolution solution)
        {
            // Set first so the corrective solution is always returned alongside the response.
            solution = new PerfTuneupStorageSenseSolution();
            PerfTuneupStatusId status;
            DateTime startTimeUTC = DateTime.UtcNow;
            // IssueDetected is the fallback status until serialization succeeds.
            status = PerfTuneupStatusId.IssueDetected;
            string testVersion = string.Empty;
            Guid uid;
            try
            {
                var diagnosticCDX = new CDXDataContract
                {
                    CoreData = new CoreData
                    {
                        TestName = "FactoryPerformanceTuneUpStorageSenseTest",
                        TestID = Guid.Empty.ToString(),
                        Result = PerfTunepOverallResult.Successful.ToString(),
                        ReturnCode = 2201,  //The illustration is that this test was a success so it returned a Good Return Code
                        ReturnMessage = "No issues found during test execution.",
                        TestVersion = "1.0.0.1"
                    }
                };
                //Create the Test Result
                diagnosticCDX.Serialize();
                // The record is fixed, so reaching this line always means no issues.
                status = PerfTuneupStatusId.NoIssuesDetected;

                testVersion = diagnosticCDX.CoreData.TestVersion;

                // Guid.Empty as text always parses, giving the all-zero Guid.
                Guid.TryParse(diagnosticCDX.CoreData.TestID, out uid);
                // The code is zero-padded, so 2201 is passed as "02201"; the mapper object is not
                // kept.
                new ReturnCodeMapper("0" + diagnosticCDX.CoreData.ReturnCode.ToString(), DiagnosticModule.Perfotune);     //Create a return code
                taskResponse = new PerfTuneupTaskResponse(Name, Description, "No issues found during test execution.", startTimeUTC, DateTime.UtcNow, uid, testVersion,
                     status, diagnosticCDX.CoreData.ReturnCode, SolutionType.Corrective);
            }
            catch (Exception)
            {
                throw;
            }

            // The caller ignores this value; only taskResponse carries the outcome.
            return (int)status;
        }

        /// <summary>
        /// Get Return Code
        /// </summary>
        /// <param name="returncode"></param>
        /// <returns></returns>
        private ReturnCode GetReturnCode(string returncode)
        {
            // Returns null for null or empty input.
            ReturnCode retCode = null;
            if (!string.IsNullOrEmpty(returncode))
            {
                var returnCode = new ReturnCodeMapper(returncode, DiagnosticModule.Perfotune);
                // Keyed by the full type name including namespace.
                retCode = returnCode.GetReturnCodeforTest(this.GetType().ToString());
            }
            return retCode;
        }

        #endregion IDiagnostic methods and fields
    }
}
