/*
 * Maps an internal return-code string to a ReturnCode for the SWPerfTuneup module. Codes that
 * match the 022xxx pattern are looked up in the component list; any other code gets a new
 * Warning-severity ReturnCode. In both cases the code is rebuilt through BuildBusinessLogicCode.
 */
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL;
using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Utilities.ReturnCodes;
using System.Text.RegularExpressions;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL
{
    internal class PerfTuneUpCodeMapper : ReturnCodeMapper
    {
        public PerfTuneUpCodeMapper(string returnCode) :
            base(returnCode, DiagnosticModule.SWPerfTuneup)
        {
            m_internalCode = returnCode;
        }

        public ReturnCode GetReturnCode()
        {
            ReturnCode rc = null;

            // The pattern is unanchored, so it matches anywhere in the string: the solutions'
            // "022003" matches, and so would a longer string that contains it.
            if (Regex.IsMatch(m_internalCode, "022[0-9][0-9][0-9]"))
            {
                rc = m_componentList.GetReturnForCode(m_internalCode);
                rc.Code = BuildBusinessLogicCode(rc.Code, (ReturnCodeSeverity)int.Parse(rc.Severity));
            }
            if (rc == null)
            {
                rc = new ReturnCode(m_internalCode, "", "", "", "", "");
                rc.Code = BuildBusinessLogicCode(rc.Code, ReturnCodeSeverity.Warning);
            }
            return rc;
        }
    }
}
