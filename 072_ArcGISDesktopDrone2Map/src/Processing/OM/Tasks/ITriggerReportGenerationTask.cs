using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Allows a task to trigger report generation when completed. Initial intended use was for the
    /// Quality Check report
    /// </summary>
    internal interface ITriggerReportGenerationTask
    {
        /// <summary>
        /// Determines whether the de.html report should be generated
        /// </summary>
        /// <param name="project">The current <see cref="IDroneProject"/>, this should not be checked for null</param>
        /// <param name="response">The processing task response from <see cref="IOMProcessingTask.RunAsync(ArcGIS.Desktop.Drone2Map.Project.OM.IOMDroneProject, ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.IOrthoMappingProcessingParameters, IProcessorState, string, CancellationToken)"/></param>
        /// <returns>True if the report should be generated, otherwise false.</returns>
        Task<bool> ShouldGenerateHTMLReportAsync(IDroneProject project, OMProcessingTaskResponse response);

        /// <summary>
        /// Determines whether the de.html report should be updated. This is useful to skip an expensive process
        /// as the de.html report can be expensive to update.
        /// </summary>
        /// <param name="project">The current <see cref="IDroneProject"/>, this should not be checked for null</param>
        /// <param name="response">The processing task response from <see cref="IOMProcessingTask.RunAsync(ArcGIS.Desktop.Drone2Map.Project.OM.IOMDroneProject, ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.IOrthoMappingProcessingParameters, IProcessorState, string, CancellationToken)"/></param>
        /// <returns>True if the report should be updated, otherwise false.</returns>
        Task<bool> ShouldUpdateHTMLReportAsync(IDroneProject project, OMProcessingTaskResponse response);

        /// <summary>
        /// Determines whether the pdf should be generated
        /// </summary>
        /// <param name="project">The current <see cref="IDroneProject"/>, this should not be checked for null</param>
        /// <param name="response">The processing task response from <see cref="IOMProcessingTask.RunAsync(ArcGIS.Desktop.Drone2Map.Project.OM.IOMDroneProject, ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.IOrthoMappingProcessingParameters, IProcessorState, string, CancellationToken)"/></param>
        /// <returns>True if the report should be generated, otherwise false.</returns>
        Task<bool> ShouldGeneratePDFReportAsync(IDroneProject project, OMProcessingTaskResponse response);
    }
}
