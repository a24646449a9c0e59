using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that reports the surface reconstruction steps it listens for as they start.
    /// </summary>
    internal interface IListenForSUREStepChange : IOMProcessingTask
    {
        IReadOnlyList<string> SUREStepsToListenFor { get; }

        void OnStep(double pos, string step);

        bool ListenForStepChanges { get; }
    }
}
