namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.DataTypes
{
    using System.Collections.Generic;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
    using HP.Vision.HW.Devices;

    /// <summary>
    /// This class describes the attributes for Performance Tune up Diagnostic
    /// </summary>
    /// <seealso cref="BaseDiagnosticResult" />
    public class PerfTuneupDiagnosticResult : BaseDiagnosticResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PerfTuneupDiagnosticResult"/> class.
        /// </summary>
        /// <param name="taskResponses">The task responses.</param>
        /// <param name="device">The device.</param>
        public PerfTuneupDiagnosticResult(Dictionary<TaskResponse, List<ISolution>> taskResponses, IDeviceItem device = null)
            : base(taskResponses, device)
        {
        }
    }
}
