namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces
{
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;

    /// <summary>
    /// A performance tune-up clean-up solution, handed back by a diagnostic.
    /// </summary>
    public interface IPerfTuneupSolution : ISolution
    {
    }
}
