namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes
{
    using System;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;

    /// <summary>
    /// Provides details of Performance Tune Up Diagnostic test results
    /// </summary>
    public class PerfTuneupTaskResponse : TaskResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PerfTuneupTaskResponse" /> class.
        /// </summary>
        /// <param name="name">The name of the diagnostic.</param>
        /// <param name="description">The description of the diagnostic.</param>
        /// <param name="errorDescription">The error description.</param>
        /// <param name="startTime">Start time of the test case.</param>
        /// <param name="endTime">End time of the test case.</param>
        /// <param name="testId">The test unique identifier.</param>
        /// <param name="version">The version.</param>
        /// <param name="perfTuneupStatusId">The perf tunein diagnostic status identifier.</param>
        /// <param name="resultCode">The overall result code of the diagnostic.</param>
        /// <param name="solutionType">Type of  solution.</param>
        public PerfTuneupTaskResponse(
         string name,
         string description,
         string errorDescription,
         DateTime startTime,
         DateTime endTime,
         Guid testId,
         string version,
         PerfTuneupStatusId perfTuneupStatusId,
         int resultCode,
         SolutionType solutionType
            )
             : base(
             name,
             description,
             errorDescription,
             startTime,
             endTime,
             testId,
             version,
             Convert.ToInt32(perfTuneupStatusId),
             resultCode,
             solutionType
                 )
        {
        }
    }
}
