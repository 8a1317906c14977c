using System;
using System.ComponentModel;
using HP.Vision.Utils.Logging;
using HP.Vision.Models.CDX;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Diagnostics;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL
{
    /// <summary>
    /// Public class containing all implementing method of CIBaseItem supportted by the CIPerfTuneUpBL
    /// </summary>
    public class CISWPerfTuneup : CIBaseItem
    {
        /// <summary>
        /// temp Task for backgroung work while UI is running
        /// </summary>
        BackgroundWorker tempTask = null;

        String tempTaskStartTime = string.Empty;

        /// <summary>
        /// used to store the current task being executed
        /// </summary>
        String currentTaskName;

        /// <summary>
        /// flag to store status of task
        /// </summary>
        public Boolean _tempTaskCompleted = false;
        /// <summary>
        /// flag in the class that tells if UI is InProgress
        /// </summary>
        public Boolean _tempTaskInProgress = false;

        /// <summary>
        /// Construct the object
        /// </summary>
        public CISWPerfTuneup() : base()
        {
            // Each instance has its own worker, bound to its own handlers and state.
            MakeNew();
            tempTask = new BackgroundWorker();
            tempTask.DoWork += new DoWorkEventHandler(TempTask_DoWork);
            tempTask.ProgressChanged += new ProgressChangedEventHandler(TempTask_ProgressChanged);
            // Progress reporting must be switched on before RunWorkerAsync; otherwise a
            // ReportProgress call throws.
            tempTask.WorkerReportsProgress = true;
            tempTask.RunWorkerCompleted += TempTask_Completed;
            currentTaskName = "";
        }

        /// <summary>
        /// Get or Set the logger used for sending events
        /// </summary>
        public LoggerEventSvc LogEventSender { get { return logEventSndr; } set { logEventSndr = value; } }

        /// <summary>
        /// Modify the outgoing contract specific to this CI
        /// </summary>
        /// <param name="inComing"></param>
        /// <returns></returns>
        protected override CDXDataContract CustomizeOutGoingContract(CDXDataContract inComing)
        {

            CDXDataContract response = new CDXDataContract(inComing);
            return response;
        }

        /// <summary>
        /// implementation of the UpdateRequestFromParent interface
        /// </summary>
        /// <param name="inComingParent"></param>
        /// <remarks>No use for now</remarks>
        public override void UpdateRequestFromParent(CDXDataContract inComingParent = null)
        {

            ResultItem = LogOut.Dbg3(0, "Entering UpdateRequestFromParent()");
        }

        /// <summary>
        /// implementation of the UpdateRequestFromChild interface
        /// </summary>
        /// <param name="inComingChild"></param>
        /// <remarks>No use for now</remarks>
        public override void UpdateRequestFromChild(CDXDataContract inComingChild = null)
        {

            ResultItem = LogOut.Dbg3(0, "Entering UpdateRequestFromChild()");
        }

        /// <summary>
        /// implementation of the UpdateRequestFromExternal interface
        /// </summary>
        /// <param name="inComing"></param>
        public override void UpdateRequestFromExternal(CDXDataContract inComing)
        {
            ResultItem = LogOut.Dbg3(0, "Entering UpdateRequestFromExternal()");
            CIContract = new CDXDataContract(inComing);
        }

        /// <summary>
        /// implementation of the PerformRequest interface
        /// </summary>
        public override void PerformRequest()
        {
            ResultItem = LogOut.Dbg3(0, "Entering PerformRequest()");
            // The return code starts at this internal code and is overwritten below only when
            // state info is missing.
            CIContract.CoreData.ReturnCode = LogOut.ConvertSeverityAndRtnCodeToFullReturnCode(LogSeverity.Sev8_Internal_Code, 550110);

            // A request that has not passed through the Task Sequencer has no state info, so an
            // empty one is attached and the warning's code becomes the return code.
            if (CIContract.CoreData.StateInfo == null)
            {
                ResultItem = LogOut.Warn(0, "State Info NULL, Please verify that the request has been added to the Task Sequencer");
                CIContract.CoreData.StateInfo = new StateInfo();
                CIContract.CoreData.ReturnCode = CDXCmnData.GetInstance().ConvertLogReturnCodeToInt(ResultItem.ReturnCode);
            }
            // Only this task name starts background work; any other task name leaves the contract
            // unchanged apart from the return code.
            if (CIContract.CoreData.TaskName == "Alt1PerformanceSystemFileCheckTest")
            {
                // The run flags and the last start time decide whether to start a new run; when no
                // run starts, the UI gets an in-progress message instead.
                if (ValidateStateAndReturnWorkStart(_tempTaskInProgress, _tempTaskCompleted, tempTaskStartTime))
                {
                    // The start time is stored before the worker starts so that a later request
                    // can be compared against this run.
                    tempTaskStartTime = CIContract.CoreData.StateInfo.StartTime;
                    tempTask.RunWorkerAsync();
                    CIContract.CoreData.UIRendering.MessageID = "Label_Message_tempTask_started";
                    CIContract.CoreData.UIRendering.Message = "tempTask started.";
                }
                else
                {
                    CIContract.CoreData.UIRendering.MessageID = "Label_Message_tempTask_inprogress";
                    CIContract.CoreData.UIRendering.Message = "tempTask in progress.";
                }
            }

        }


        /// <summary>
        /// Runs on a worker thread, so it builds its own logger instead of sharing the caller's.
        /// </summary>
        private void TempTask_DoWork(object sender, DoWorkEventArgs e)
        {
            /// OK to create new LoggerEngine object, its easier to pass state without overloading the sender/e constructs
            /// source name is appended with _TT for TempTask
            LoggerEngine engInst = new LoggerEngine("Ixvevo.Bridge.Client.BusinessLogic.BLPerfTunup_TT", CDXCmnData.GetInstance().LogOut.GetLogFileName(), RtnCCommonBL.Code);
            engInst.SetLogSeverity((Int32)CDXCmnData.GetInstance().LogOut.SystemSeverityLevel());

            engInst.Dbg3(27, "Entering TempTask()");
            // The completion handler sends this name as the task name.
            currentTaskName = "Alt1PerformanceSystemFileCheckTest";

        }

        private void TempTask_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            /// OK to create new LoggerEngine object, its easier to pass state without overloading the sender/e constructs
            /// source name is appended with _TTPC for TempTask_ProgressChanged
            LoggerEngine engInst = new LoggerEngine("Ixvevo.Bridge.Client.BusinessLogic.BLPerfTunup_TTPC", CDXCmnData.GetInstance().LogOut.GetLogFileName(), RtnCCommonBL.Code);
            engInst.SetLogSeverity((Int32)CDXCmnData.GetInstance().LogOut.SystemSeverityLevel());

            // After completion, late progress events are dropped so that an in-progress update
            // never follows the Complete state.
            if (_tempTaskCompleted == false)
            {
                CDXDataContract response = new CDXDataContract();
                response.CoreData.TaskName = currentTaskName;
                response.CoreData.Status = "QueryResult";
                response.CoreData.ReturnCode = engInst.ConvertSeverityAndRtnCodeToFullReturnCode(LogSeverity.Sev7_Debug_Informational, 551811);
                response.CoreData.Result = "Executed";
                response.CoreData.TimeStamp = UtilitiesHelper.GetUTCNowTimeString();

                response.CoreData.UIRendering = new UIRender();
                response.CoreData.UIRendering.Recipient = "ComponentSWPerfTuneUp";
                response.CoreData.UIRendering.MessageID = "progress_completed";
                response.CoreData.UIRendering.MessageLabel = "progress_completed";
                response.CoreData.UIRendering.Message = "Progress completed.";

                response.CoreData.StateInfo = new StateInfo();
                response.CoreData.StateInfo.State = "InProgress";
                // The percentage is cast to an integer, so any fraction is truncated, for example
                // 42.9 becomes 42.
                response.CoreData.StateInfo.Progress = (Int32)currentPercentHolder;

                ResultItem = engInst.Dbg2(234111, "Progress completed.");
                ResultItem.PercentComplete = currentPercentHolder;
                response.CoreData.ReturnMessage = ResultItem.LogMessage;

                ResultItem.Data = new CDXDataContract(response);
                ResultItem.DataType = typeof(CDXDataContract);
                /// Only issue PercentComplete updates, at end, make sure LogOutput event sender continues to send data where we advised
                logEventSndr.OnPercentageUpdate(new LoggerEventArgs(ResultItem));
            }
        }

        private void TempTask_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            /// OK to create new LoggerEngine object, its easier to pass state without overloading the sender/e constructs
            /// source name is appended with _TTC for TempTask_Completed
            LoggerEngine engInst = new LoggerEngine("Ixvevo.Bridge.Client.BusinessLogic.BLPerfTunup_TTC", CDXCmnData.GetInstance().LogOut.GetLogFileName(), RtnCCommonBL.Code);
            engInst.SetLogSeverity((Int32)CDXCmnData.GetInstance().LogOut.SystemSeverityLevel());

            // Marking the run completed first also blocks any progress handler that runs
            // afterwards.
            _tempTaskCompleted = true;
            // Completion always reports 100 percent, whatever progress was last recorded.
            currentPercentHolder = 100d;
            CDXDataContract response = new CDXDataContract();
            response.CoreData.TaskName = currentTaskName;
            response.CoreData.Status = "QueryResult";
            response.CoreData.ReturnCode = engInst.ConvertSeverityAndRtnCodeToFullReturnCode(LogSeverity.Sev7_Debug_Informational, 551812);
            response.CoreData.Result = "Pass";
            response.CoreData.TimeStamp = UtilitiesHelper.GetUTCNowTimeString();

            response.CoreData.UIRendering = new UIRender();
            response.CoreData.UIRendering.Recipient = "ComponentSWPerfTuneUp";
            response.CoreData.UIRendering.MessageID = "tempTask_completed";
            response.CoreData.UIRendering.MessageLabel = "tempTask_completed";
            response.CoreData.UIRendering.Message = "tempTask Completed.";

            response.CoreData.StateInfo = new StateInfo();
            response.CoreData.StateInfo.State = "Complete";
            response.CoreData.StateInfo.Progress = (Int32)currentPercentHolder;

            ResultItem = engInst.Dbg2(234567, "tempTask Completed.");
            ResultItem.PercentComplete = currentPercentHolder;
            response.CoreData.ReturnMessage = ResultItem.LogMessage;

            ResultItem.Data = new CDXDataContract(response);
            ResultItem.DataType = typeof(CDXDataContract);
            /// Can send an event at the conclusion since the Worker is done
            logEventSndr.OnNotify(new LoggerEventArgs(ResultItem));
            // The task name is cleared after the notification is built, so the response above
            // still carries the name.
            currentTaskName = "";
        }
    }
}
