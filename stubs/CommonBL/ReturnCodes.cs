// Stand-in for the support client's common business-logic library (CommonBL): return code
// look-up. A module's codes are read from the ReturnCodes.json that the module ships beside it.
namespace Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Newtonsoft.Json;

    /// <summary>Severities of return codes; the data file holds their numbers.</summary>
    public enum ReturnCodeSeverity
    {
        Information = 1,
        Warning = 2,
        Error = 3,
        Critical = 4
    }

    /// <summary>One return code.</summary>
    public class ReturnCode
    {
        public ReturnCode(string code, string severity, string message, string description, string testName, string resolution)
        {
            Code = code;
            Severity = severity;
            Message = message;
            Description = description;
            TestName = testName;
            Resolution = resolution;
        }

        public string Code { get; set; }

        public string Severity { get; set; }

        public string Message { get; set; }

        public string Description { get; set; }

        public string TestName { get; set; }

        public string Resolution { get; set; }
    }

    /// <summary>The return codes of one module.</summary>
    public class ReturnCodeList
    {
        private readonly List<ReturnCode> codes;

        public ReturnCodeList(string dataFile)
        {
            codes = JsonConvert.DeserializeObject<List<ReturnCode>>(File.ReadAllText(dataFile));
        }

        /// <summary>The entry of the code, or null for an unknown code.</summary>
        public ReturnCode GetReturnForCode(string code)
        {
            return codes.FirstOrDefault(entry => entry.Code == code);
        }
    }

    /// <summary>Maps a module's internal code to the code that the business logic reports.</summary>
    public class ReturnCodeMapper
    {
        protected string m_internalCode;

        protected ReturnCodeList m_componentList;

        public ReturnCodeMapper(string code, DiagnosticModule module)
        {
            m_internalCode = code;
            m_componentList = new ReturnCodeList(Path.Combine(AppContext.BaseDirectory, "ReturnCodes.json"));
        }

        /// <summary>The severity's number followed by the code, so 022005 at Information gives "1022005".</summary>
        protected string BuildBusinessLogicCode(string code, ReturnCodeSeverity severity)
        {
            return ((int)severity).ToString() + code;
        }

        /// <summary>The entry of this mapper's code for the named test, or null for an unknown code.</summary>
        public ReturnCode GetReturnCodeforTest(string testName)
        {
            ReturnCode entry = m_componentList.GetReturnForCode(m_internalCode);
            if (entry != null)
            {
                entry.TestName = testName;
            }
            return entry;
        }
    }
}
