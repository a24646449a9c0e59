using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// The parameters of the step after processing: the responses of the tasks that ran before it.
    /// </summary>
    internal class OMPostProcessingParameters : IOrthoMappingProcessingParameters
    {
        public IReadOnlyList<OMProcessingTaskResponse> ProcessingResponses { get; set; }
    }
}
