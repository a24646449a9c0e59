using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Processing
{
    /// <summary>
    /// The state outside of a processing run: no task has run.
    /// </summary>
    internal sealed class EmptyProcessorState : IProcessorState
    {
        public static EmptyProcessorState Instance { get; } = new EmptyProcessorState();

        private EmptyProcessorState()
        {
        }

        public IReadOnlyList<IDrone2MapProcessingTaskResponse> ProcessingTaskResponses { get; } = new List<IDrone2MapProcessingTaskResponse>();
    }
}
