namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Interfaces
{
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;

    /// <summary>
    /// A performance tune-up diagnostic, as the diagnostic package takes it.
    /// </summary>
    public interface IPerfTuneupDiagnostic : IDiagnostic
    {
    }
}
