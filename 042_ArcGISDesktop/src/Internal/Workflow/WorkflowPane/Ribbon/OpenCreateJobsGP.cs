/*
 * Ribbon button that opens the geoprocessing dialog of the CreateNewJobs_wmx tool with no preset
 * parameters.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class OpenCreateJobsGP : Button
    {
        protected override void OnClick()
        {
            Geoprocessing.OpenToolDialog("CreateNewJobs_wmx", null);
        }
    }
}
