// Stand-in for the support client's common business-logic library (CommonBL): the diagnostic
// and solution contracts that the client's diagnostic runner calls.
namespace Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces
{
    using System;
    using System.Threading.Tasks;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes;

    /// <summary>A diagnostic that the client runs.</summary>
    public interface IDiagnostic
    {
        string Name { get; }

        string Description { get; }

        int DiagnosticId { get; }

        Version MinimumFusionVersion { get; }

        Task<BaseDiagnosticResult> RunDiagnosticAsync();
    }

    /// <summary>A solution that a diagnostic hands back and the client runs.</summary>
    public interface ISolution
    {
        string Name { get; }

        string Description { get; }

        int SolutionId { get; }

        Task<BaseDiagnosticResult> RunSolutionAsync();
    }
}
