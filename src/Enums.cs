namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    internal class Enums
    {
    }
}
