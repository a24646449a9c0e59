using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Views
{
    /// <summary>
    /// common interface for the open app pane view models
    /// </summary>
    internal interface IOpenAppPaneViewModel
    {
        //job Id and Step Id 
        string JobId { get; set; }
        /// <summary>
        /// Identifies which job step this pane belongs to.
        /// </summary>
        string StepId { get; set; }
        
        /// <summary>
        /// Read only, so the instance id stays fixed for the pane's life.
        /// </summary>
        uint InstanceID { get; }
    }
}
