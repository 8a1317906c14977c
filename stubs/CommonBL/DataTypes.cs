// Stand-in for the support client's common business-logic library (CommonBL): the task
// response and diagnostic result types, the diagnostic package base and the module enums.
namespace Ixvevo.Bridge.Client.BusinessLogic.CommonBL
{
    /// <summary>The client's modules. The tune-up module is known under several names.</summary>
    public enum DiagnosticModule
    {
        SWPerfTuneup = 22,
        PerfTuneup = SWPerfTuneup,
        Perfotune = SWPerfTuneup,
        PerfTuneUpBL = SWPerfTuneup
    }

    /// <summary>The kind of a task response's solution.</summary>
    public enum SolutionType
    {
        Undefined,
        NotConfigured,
        Corrective,
        PreScriptedFix,
        System,
        PerformanceTuneup
    }

    /// <summary>Base of a module's diagnostic package.</summary>
    public abstract class BaseDiagnosticPackage
    {
        public string Name { get; set; }

        public DiagnosticModule Module { get; set; }
    }
}

namespace Ixvevo.Bridge.Client.BusinessLogic.CommonBL.DataTypes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using HP.Vision.HW.Devices;
    using Ixvevo.Bridge.Client.BusinessLogic.CommonBL.Interfaces;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>The outcome of one task of a diagnostic or solution.</summary>
    public class TaskResponse
    {
        public TaskResponse(string name, string description, string errorDescription, DateTime startTime, DateTime endTime,
            Guid testId, string version, int status, int resultCode, SolutionType solutionType)
        {
            Name = name;
            Description = description;
            ErrorDescription = errorDescription;
            StartTime = startTime;
            EndTime = endTime;
            TestId = testId;
            Version = version;
            Status = status;
            ResultCode = resultCode;
            SolutionType = solutionType;
        }

        public string Name { get; }

        public string Description { get; }

        /// <summary>The message of the outcome.</summary>
        public string ErrorDescription { get; }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public Guid TestId { get; }

        public string Version { get; }

        public int Status { get; }

        public int ResultCode { get; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SolutionType SolutionType { get; }
    }

    /// <summary>One task response with the solutions paired with it.</summary>
    public class DiagnosticTaskResult
    {
        public DiagnosticTaskResult(TaskResponse taskResponse, List<ISolution> solutions)
        {
            TaskResponse = taskResponse;
            Solutions = solutions;
        }

        public TaskResponse TaskResponse { get; }

        public List<ISolution> Solutions { get; }
    }

    /// <summary>The result of a diagnostic or a solution.</summary>
    public class BaseDiagnosticResult
    {
        public BaseDiagnosticResult(Dictionary<TaskResponse, List<ISolution>> taskResponses, IDeviceItem device)
        {
            TaskResponses = taskResponses;
            Device = device;
        }

        /// <summary>Keyed by object, so JSON shows <see cref="DiagnosticResponse"/> instead.</summary>
        [JsonIgnore]
        public Dictionary<TaskResponse, List<ISolution>> TaskResponses { get; }

        public IDeviceItem Device { get; }

        public List<DiagnosticTaskResult> DiagnosticResponse =>
            TaskResponses.Select(pair => new DiagnosticTaskResult(pair.Key, pair.Value)).ToList();
    }
}
