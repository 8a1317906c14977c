// Stand-in for the support client's common business-logic library (CommonBL): the base of the
// task items that the client's task sequencer drives.
namespace Ixvevo.Bridge.Client.BusinessLogic.CommonBL
{
    using HP.Vision.Models.CDX;
    using HP.Vision.Utils.Logging;

    /// <summary>A task item: takes a request contract, performs it and reports through events.</summary>
    public abstract class CIBaseItem
    {
        protected double currentPercentHolder;

        protected LoggerEventSvc logEventSndr;

        /// <summary>The item's request, answered in place.</summary>
        protected CDXDataContract CIContract { get; set; }

        protected LoggerEngine LogOut { get; set; }

        /// <summary>The last logger result of the item.</summary>
        public LoggerResultItem ResultItem { get; protected set; }

        /// <summary>Gives the item a fresh contract, the client's logger and an event sender.</summary>
        protected void MakeNew()
        {
            CIContract = new CDXDataContract();
            LogOut = CDXCmnData.GetInstance().LogOut;
            logEventSndr = new LoggerEventSvc();
            currentPercentHolder = 0d;
        }

        /// <summary>
        /// True when new work may start: none is in progress and the request's start time is not
        /// the one of the last run.
        /// </summary>
        protected bool ValidateStateAndReturnWorkStart(bool inProgress, bool completed, string lastStartTime)
        {
            string startTime = CIContract.CoreData.StateInfo?.StartTime;
            bool start = !inProgress && startTime != lastStartTime;
            LogOut.Dbg3(0, string.Format("Work start {0}: in progress {1}, completed {2}, start time {3}, last start time {4}",
                start, inProgress, completed, startTime, lastStartTime));
            return start;
        }

        /// <summary>The contract that the client reads back after a request.</summary>
        public CDXDataContract GetOutGoingContract()
        {
            return CustomizeOutGoingContract(CIContract);
        }

        protected abstract CDXDataContract CustomizeOutGoingContract(CDXDataContract inComing);

        public abstract void UpdateRequestFromParent(CDXDataContract inComingParent = null);

        public abstract void UpdateRequestFromChild(CDXDataContract inComingChild = null);

        public abstract void UpdateRequestFromExternal(CDXDataContract inComing);

        public abstract void PerformRequest();
    }
}
