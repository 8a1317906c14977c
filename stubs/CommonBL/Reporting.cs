// Stand-in for the support client's common business-logic library (CommonBL): the Windows
// event log and the software fail-id report, both written to the client's log file here.
namespace Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;

    /// <summary>Helpers of the client.</summary>
    public static class UtilitiesHelper
    {
        public static string GetUTCNowTimeString()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Writes a diagnostic response to the event log.</summary>
    public class EventClass
    {
        public EventClass(List<DiagnosticTaskResult> diagnosticResponse)
        {
            foreach (DiagnosticTaskResult entry in diagnosticResponse)
            {
                CDXCmnData.GetInstance().LogOut.Normal(0, string.Format("Event log: diagnostic response {0}, status {1}, code {2}, {3} solution(s)",
                    entry.TaskResponse.Name, entry.TaskResponse.Status, entry.TaskResponse.ResultCode, entry.Solutions.Count));
            }
        }
    }

    /// <summary>Writes the task responses of a result to the event log.</summary>
    public class ResultManager
    {
        private readonly BaseDiagnosticResult result;

        public ResultManager(BaseDiagnosticResult result)
        {
            this.result = result;
        }

        public void WriteResultsToEventLog(int eventId)
        {
            foreach (TaskResponse taskResponse in result.TaskResponses.Keys)
            {
                CDXCmnData.GetInstance().LogOut.Normal(0, string.Format("Event log {0}: {1}, status {2}, code {3}: {4}",
                    eventId, taskResponse.Name, taskResponse.Status, taskResponse.ResultCode, taskResponse.ErrorDescription));
            }
        }
    }

    /// <summary>Reports the software fail id of a task response.</summary>
    public static class FailIdHelper
    {
        public static string GenerateSoftwareFailId(TaskResponse taskResponse)
        {
            string failId = string.Format("SW-{0}-{1}-{2}", taskResponse.ResultCode, taskResponse.Status, taskResponse.TestId.ToString("N").Substring(0, 8));
            CDXCmnData.GetInstance().LogOut.Normal(0, string.Format("Software fail id {0} for {1}", failId, taskResponse.Name));
            return failId;
        }
    }
}
