// Stand-in for the client's CDX data model library (HP.Vision.Models.CDX): the contract that
// tests and task items exchange with the client.
namespace HP.Vision.Models.CDX
{
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
    using Newtonsoft.Json;

    /// <summary>A CDX record.</summary>
    public class CDXDataContract
    {
        public CDXDataContract()
        {
            CoreData = new CoreData();
        }

        /// <summary>A copy of another contract.</summary>
        public CDXDataContract(CDXDataContract other)
        {
            CoreData = JsonConvert.DeserializeObject<CoreData>(JsonConvert.SerializeObject(other.CoreData));
        }

        public CoreData CoreData { get; set; }

        /// <summary>The contract as JSON, also written to the client's log.</summary>
        public string Serialize()
        {
            string json = JsonConvert.SerializeObject(this);
            CDXCmnData.GetInstance().LogOut.Dbg3(0, "CDX " + json);
            return json;
        }
    }

    /// <summary>The fields of a CDX record.</summary>
    public class CoreData
    {
        public string TestName { get; set; }

        public string TestID { get; set; }

        public string Result { get; set; }

        public int ReturnCode { get; set; }

        public string ReturnMessage { get; set; }

        public string TestVersion { get; set; }

        public string TaskName { get; set; }

        public string Status { get; set; }

        public string TimeStamp { get; set; }

        public UIRender UIRendering { get; set; } = new UIRender();

        public StateInfo StateInfo { get; set; }
    }

    /// <summary>The state of a task sequencer request.</summary>
    public class StateInfo
    {
        public string State { get; set; }

        public int Progress { get; set; }

        public string StartTime { get; set; }
    }

    /// <summary>What the client's UI shows for a record.</summary>
    public class UIRender
    {
        public string Recipient { get; set; }

        public string MessageID { get; set; }

        public string MessageLabel { get; set; }

        public string Message { get; set; }
    }
}
