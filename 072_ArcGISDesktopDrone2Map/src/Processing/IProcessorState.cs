using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Processing
{
    /// <summary>
    /// The state of a processing run that its tasks may look at: the responses of the tasks that
    /// have run so far in this session.
    /// </summary>
    internal interface IProcessorState
    {
        IReadOnlyList<IDrone2MapProcessingTaskResponse> ProcessingTaskResponses { get; }
    }
}
