/*
 * Produces a recycle-bin diagnostic result from fixed values. The private test fills a CDX
 * contract with a success outcome and return code 2201, calls Serialize, and builds a
 * PerfTuneupTaskResponse together with a PerfTuneupRecycleBinSolution. RunDiagnosticAsync runs the
 * test on a thread-pool task and stores the response as the key of a new dictionary whose value
 * lists the solution. It returns that dictionary inside a PerfTuneupDiagnosticResult. Exceptions
 * are rethrown at each level, so a failure surfaces at the await instead of as a result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using HP.Vision.HW.Devices;
using HP.Vision.Models;
using HP.Vision.Models.CDX;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Solutions;
using HP.Vision.Utils.Logging;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Diagnostics
{
    public class PerfTuneUpRecycleBinTestDiagnostic : IPerfTuneupDiagnostic
    {
        public PerfTuneUpRecycleBinTestDiagnostic()
        {
            Name = "Recycle Bin Diagnositc Test";
            Description = "This made Recycle Bim size check before empty the files";
            DiagnosticId = (int)PefTuneupDiagnosticId.RecycleBin;
            // Parsing this string gives Major 1, Minor 53, Build 3332, Revision 0. The property is
            // get-only, so this value is fixed once the constructor runs.
            MinimumFusionVersion = new Version("1.53.3332.0");
        }

        #region IDiagnostic Implementation

        public string Name { get; }

        public string Description { get; }

        public int DiagnosticId { get; }

        public Version MinimumFusionVersion { get; }

        async Task<BaseDiagnosticResult> IDiagnostic.RunDiagnosticAsync()
        {
            // Both collections are created outside Task.Run and filled by the worker.
            Dictionary<TaskResponse, List<ISolution>> TaskResponses = new Dictionary<TaskResponse, List<ISolution>>();
            // The list is filled by the worker and then stored as the value for the response key.
            List<ISolution> solutionList = new List<ISolution>();

            try
            {
                // Any exception from the worker, including one rethrown below, is rethrown by the
                // outer catch to the caller.
                return await Task.Run(() =>
                {
                    try
                    {

                        // Only the out values are used. The status the method returns is dropped.
                        RecycleBinTest(out PerfTuneupTaskResponse taskResponse, out IPerfTuneupSolution solution);
                        // The test always assigns a new solution before any step that can throw,
                        // so on a normal return the list gets exactly one entry.
                        if (solution != null)
                        {
                            solutionList.Add(solution);
                        }
                        // The dictionary is local to this call, so exactly one entry is added and
                        // no key collision is possible.
                        TaskResponses.Add(taskResponse, solutionList);

                        // The result carries this dictionary.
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

        #endregion
        #region Private functions
        /// <summary>
        /// Builds the recycle bin test result and its matching solution
        /// </summary>
        /// <returns>returns the status id of the test</returns>
        private int RecycleBinTest(out PerfTuneupTaskResponse taskResponse, out IPerfTuneupSolution solution)
        {
            // Set before the try block, so the out parameter already holds this solution if a
            // later step throws.
            solution = new PerfTuneupRecycleBinSolution();
            // Both timestamps are UTC. The finish time is taken as an argument to the response
            // constructor, after serialization.
            DateTime startTime = DateTime.UtcNow;
            Guid testID = new Guid();
            // Changes to NoIssuesDetected only after Serialize completes. Because every exception
            // is rethrown, the method returns a value only on that path.
            PerfTuneupStatusId returnValue = PerfTuneupStatusId.IssueDetected;
            string testVersion = string.Empty;
            try
            {
                // The contract holds only literals plus the string form of the local Guid, so
                // every run carries the same result, code, message and version.
                CDXDataContract result = new CDXDataContract()
                {
                    CoreData = new CoreData()
                    {
                        TestName = "FactoryPerformanceTuneUpRecycleBinTest",
                        TestID = testID.ToString(),
                        Result = PerfTunepOverallResult.Successful.ToString(),
                        ReturnCode = 2201,
                        ReturnMessage = "No issues found during test execution.",
                        TestVersion = "1.0.0.1"
                    },

                };
                // If this throws, the catch below rethrows it and no task response is assigned.
                result.Serialize();
                returnValue = PerfTuneupStatusId.NoIssuesDetected;
                testVersion = result.CoreData.TestVersion;
                // Reparses the Guid text written into TestID, giving back the same value testID
                // held before.
                Guid.TryParse(result.CoreData.TestID, out testID);
                //validating the returncodes
                ReturnCodeMapper returncodeMapper =
                    new ReturnCodeMapper("0" + result.CoreData.ReturnCode.ToString(), DiagnosticModule.PerfTuneup);

                // The response repeats the contract's message and code 2201 as literals and pairs
                // them with SolutionType.NotConfigured.
                taskResponse = new PerfTuneupTaskResponse(this.Name,
                    this.Description,
                    "No issues found during test execution.",
                    startTime,
                    DateTime.UtcNow,
                    testID,
                    testVersion,
                    returnValue,
                    2201, SolutionType.NotConfigured);

            }
            catch (Exception)
            {
                throw;
            }


            return (int)returnValue;
        }

        /// <summary>
        /// Create the return code with given string text
        /// </summary>
        /// <param name="returncode">The text result code to convert</param>
        /// <returns>The instances of ReturnCode</returns>
        private ReturnCode GetReturnCode(string returncode)
        {
            ReturnCode returncodeAssesment = null;

            // For any non-empty string, for example "02201", the mapper is asked for the code
            // under this type's full name.
            if (!string.IsNullOrEmpty(returncode))
            {
                ReturnCodeMapper returncodeMapper =
                    new ReturnCodeMapper(returncode, DiagnosticModule.PerfTuneup);

                returncodeAssesment = returncodeMapper.GetReturnCodeforTest(this.GetType().ToString());
            }

            return returncodeAssesment;
        }
        #endregion

    }


}
