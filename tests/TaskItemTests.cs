/*
 * Drives CISWPerfTuneup the way a caller does: it hands over a request, performs it and reads the
 * outgoing contract. This is done for the system file check task and for another task name. The
 * system file check runs in the background and reports its end through LogEventSender.Notify, so
 * the test blocks on an event until that notification arrives.
 */
using System;
using System.Threading;
using HP.Vision.Models.CDX;
using HP.Vision.Utils.Logging;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL;
using Xunit;

namespace PerfTuneupBL.Tests
{
    public class TaskItemTests
    {
        /// <summary>
        /// The request is given to the item before PerformRequest, and the outgoing contract is
        /// read only after it.
        /// </summary>
        private static CDXDataContract Perform(CISWPerfTuneup item, string taskName, StateInfo stateInfo)
        {
            var request = new CDXDataContract();
            request.CoreData.TaskName = taskName;
            request.CoreData.StateInfo = stateInfo;
            item.UpdateRequestFromExternal(request);
            item.PerformRequest();
            return item.GetOutGoingContract();
        }

        [Fact]
        public void SystemFileCheckTaskStartsOnceAndNotifiesItsCompletion()
        {
            var item = new CISWPerfTuneup();
            // A later instance must not take over this one's background work.
            new CISWPerfTuneup();
            var completed = new ManualResetEventSlim();
            CDXDataContract notification = null;
            // The handler keeps the notified contract and releases the wait below.
            item.LogEventSender.Notify += (sender, e) =>
            {
                notification = (CDXDataContract)e.ResultItem.Data;
                completed.Set();
            };

            CDXDataContract first = Perform(item, "Alt1PerformanceSystemFileCheckTest", new StateInfo { StartTime = "2026-12-14T10:00:00Z" });
            // Fails if no completion notice arrives within 30 seconds.
            Assert.True(completed.Wait(TimeSpan.FromSeconds(30)));
            // Asked again with the same start time, the task reports in progress instead of
            // starting anew.
            CDXDataContract second = Perform(item, "Alt1PerformanceSystemFileCheckTest", new StateInfo { StartTime = "2026-12-14T10:00:00Z" });

            Assert.Equal("tempTask started.", first.CoreData.UIRendering.Message);
            Assert.Equal("tempTask in progress.", second.CoreData.UIRendering.Message);
            Assert.Equal("Alt1PerformanceSystemFileCheckTest", notification.CoreData.TaskName);
            Assert.Equal("Pass", notification.CoreData.Result);
            Assert.Equal("tempTask Completed.", notification.CoreData.UIRendering.Message);
            Assert.Equal("Complete", notification.CoreData.StateInfo.State);
            Assert.Equal(100, notification.CoreData.StateInfo.Progress);
        }

        [Fact]
        public void OtherTaskGetsOnlyAReturnCodeAndWithoutStateInfoTheWarnings()
        {
            var item = new CISWPerfTuneup();
            // Return codes are compared in the full form that LoggerEngine builds from a severity
            // and a code.
            LoggerEngine log = CDXCmnData.GetInstance().LogOut;

            // Without StateInfo the item answers with a warning code and fills in a StateInfo of
            // its own; with one it answers with an internal code, and neither case sets a message.
            CDXDataContract withoutState = Perform(item, "OtherTask", null);
            CDXDataContract withState = Perform(item, "OtherTask", new StateInfo { StartTime = "2026-12-14T10:00:00Z" });

            Assert.Equal(log.ConvertSeverityAndRtnCodeToFullReturnCode(LogSeverity.Sev4_Warning, 0), withoutState.CoreData.ReturnCode);
            Assert.NotNull(withoutState.CoreData.StateInfo);
            Assert.Equal(log.ConvertSeverityAndRtnCodeToFullReturnCode(LogSeverity.Sev8_Internal_Code, 550110), withState.CoreData.ReturnCode);
            Assert.Null(withoutState.CoreData.UIRendering.Message);
            Assert.Null(withState.CoreData.UIRendering.Message);
        }
    }
}
