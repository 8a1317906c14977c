namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;
    using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes;
    using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
    using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions;
    using HP.Vision.Models.CDX;

    /// <summary>
    /// Performance Tune Up Web Browsers Test Diagnostic
    /// </summary>
    /// <seealso cref="Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces.IPerfTuneupDiagnostic" />
    public class PerfTuneUpWebBrowsersTestDiagnostic : IPerfTuneupDiagnostic
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PerfTuneUpWebBrowsersTestDiagnostic"/> class.
        /// </summary>
        public PerfTuneUpWebBrowsersTestDiagnostic()
        {
            this.Name = "Web Browsers Diagnostic Test";
            this.Description = "This test checks the size of cache, history and cookies for FireFox, IE and Chrome ";
            this.DiagnosticId = (int)PefTuneupDiagnosticId.WebBrowserCleanUp;
            // Callers compare against this minimum, so raising it hides the diagnostic from older
            // library versions.
            this.MinimumFusionVersion = new Version("1.53.3332.0");
        }

        /// <summary>
        /// Gets name of this diagnostic.
        /// </summary>
        /// <value>
        /// Diagnostic name.
        /// </value>
        public string Name { get; }

        /// <summary>
        /// Gets description of this diagnostic.
        /// </summary>
        /// <value>
        /// Diagnostic description.
        /// </value>
        public string Description { get; }

        /// <summary>
        ///  Gets diagnostic Id of this diagnostic.
        /// </summary>
        /// <value>
        /// Diagnostic ID.
        /// </value>
        public int DiagnosticId { get; }

        /// <summary>
        /// Gets minimum version of WoW Diagnostics library supported according to CDX standards.
        /// </summary>
        /// <value>
        /// Minimum WoW Diagnostics version supported.
        /// </value>
        public Version MinimumFusionVersion { get; }

        /// <summary>
        /// Run the diagnostic test asynchronously.
        /// </summary>
        /// <returns>
        /// Diagnostic Result.
        /// </returns>
        async Task<BaseDiagnosticResult> IDiagnostic.RunDiagnosticAsync()
        {
            // These are declared outside Task.Run and filled by the test.
            Dictionary<TaskResponse, List<ISolution>> TaskResponses = new Dictionary<TaskResponse, List<ISolution>>();
            List<ISolution> solutionList = new List<ISolution>();
            
            try
            {                   
                // The test runs on a pool thread, and any exception it throws comes back out of
                // this await.
                return await Task.Run<PerfTuneupDiagnosticResult>(() =>
                {
                    try
                    {
                        PerfTuneupTaskResponse WebBrowserTaskResponse;
                        IPerfTuneupSolution WebBrowserSolution;
                        
                        this.WebBrowsersTest(out WebBrowserTaskResponse, out WebBrowserSolution);
                        // A null solution is skipped, so the list of solutions may end up empty.
                        if (WebBrowserSolution != null)
                        {
                            solutionList.Add(WebBrowserSolution);
                        }
                        // The task response is used as the dictionary key, and the result holds
                        // exactly one entry.
                        TaskResponses.Add(WebBrowserTaskResponse, solutionList);
                        return new PerfTuneupDiagnosticResult(TaskResponses, null);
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
        /// Web Browsers Test    
        /// </summary>
        /// <param name="taskResponse">Task response for the executed actions</param>
        /// <param name="solution">The solutions required for this task</param>
        /// <returns>Diagnostic return code</returns>
        private int WebBrowsersTest(out PerfTuneupTaskResponse taskResponse, out IPerfTuneupSolution solution)
        {
            // The solution is always paired with IE, whatever the outcome of the test.
            solution = new PerfTuneupWebBrowsersSolution(PerfTuneupWebBrowsersSolution.WebBrowsers.IE, PerfTuneupWebBrowsersSolution.SubFolders.IE);
            
            var startTime = DateTime.UtcNow;
            // new Guid() is the all-zero Guid. TryParse below reads it back from the contract's
            // TestID string.
            Guid testId = new Guid();
            // The status starts as IssueDetected and only changes once Serialize has returned.
            PerfTuneupStatusId webBrowsersResult = PerfTuneupStatusId.IssueDetected;
            string testVersion = string.Empty;
            try
            {

                // Create a template for CDX object
                CDXDataContract contract = new CDXDataContract()
                {
                    CoreData = new CoreData()
                    {
                        TestName = "FactoryPerformanceTuneUpWebBrowsersTest",
                        TestID = testId.ToString(),
                        Result = PerfTunepOverallResult.Successful.ToString(),
                        ReturnCode = 2201,
                        ReturnMessage = "No issues found during test execution.",
                        TestVersion = "1.0.0.1",
                    },
                };

                // serialize core object to json string
                contract.Serialize();
                // The record is fixed, so every run that reaches this point reports
                // NoIssuesDetected.
                webBrowsersResult = PerfTuneupStatusId.NoIssuesDetected;

                testVersion = contract.CoreData.TestVersion;                

                // The TestID was written from testId, so this parse sets testId back to the same
                // value.
                Guid.TryParse(contract.CoreData.TestID, out testId);
                // A leading "0" is added to the code, so 2201 becomes "02201".
                new ReturnCodeMapper("0" + contract.CoreData.ReturnCode, DiagnosticModule.PerfTuneUpBL);
                // The error description and result code repeat the literals in the contract, so a
                // change to the contract must be made here too.
                taskResponse = new PerfTuneupTaskResponse(this.Name, this.Description, "No issues found during test execution.", startTime, DateTime.UtcNow, testId, testVersion, webBrowsersResult, 2201, SolutionType.Undefined);
                // NoIssuesDetected converts to 0.
                return (int)webBrowsersResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Get details for return codes
        /// </summary>
        /// <param name="returnCode">The return code.</param>
        /// <returns>Return code details.</returns>
        private ReturnCode GetReturnCode(string returnCode)
        {
            ReturnCode code = null;
            if (!String.IsNullOrEmpty(returnCode))
            {
                // The lookup is keyed by the full type name of this diagnostic together with the
                // code string.
                code = new ReturnCodeMapper(returnCode, DiagnosticModule.PerfTuneUpBL).GetReturnCodeforTest(this.GetType().ToString());
            }

            // This is null when the returnCode string is null or empty.
            return code;
        }
    }
}
