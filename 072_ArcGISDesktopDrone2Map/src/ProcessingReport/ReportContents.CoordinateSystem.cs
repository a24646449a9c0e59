/*
 * Fills the shared CoordinateSystemInformation with the display names of the horizontal and
 * vertical coordinate systems for the source images, the project and the control, plus the name of
 * the image-to-project geographic transformation. Fields are cleared first, then filled in one try
 * block, so a failure part way leaves the values set so far and blanks for the rest. The
 * transformation comes from the project's advanced parameter when one is set; otherwise it is
 * worked out from both spatial references and the project extent.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Geometry;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using Envelope = ArcGIS.Core.Geometry.Envelope;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    partial class ReportContents
    {
        private async Task InitializeCoordinateSystemInfoAsync(IDroneProject project, ReportContentsJSON report)
        {
            // Clearing first keeps values from an earlier call out of the report if a lookup below
            // throws.
            CoordinateSystemInformation.ImageCS = "";
            CoordinateSystemInformation.ImageVCS = "";
            CoordinateSystemInformation.ProjectCS = "";
            CoordinateSystemInformation.ProjectVCS = "";
            CoordinateSystemInformation.ControlCS = "";
            CoordinateSystemInformation.ControlVCS = "";
            CoordinateSystemInformation.Transformation = null;

            try
            {
                CoordinateSystemInformation.ImageCS = project.SourceImageSpatialReference.Name;
                CoordinateSystemInformation.ImageVCS = CoordinateSystemUtils.Instance.QueryVerticalCoordinateSystemName(project.SourceImageSpatialReference);

                CoordinateSystemInformation.ProjectCS = project.ProjectSpatialReference.Name;
                CoordinateSystemInformation.ProjectVCS = CoordinateSystemUtils.Instance.QueryVerticalCoordinateSystemName(project.ProjectSpatialReference);

                // Control values are taken from the project spatial reference, so they always
                // match ProjectCS and ProjectVCS.
                CoordinateSystemInformation.ControlCS = project.ProjectSpatialReference.Name;
                CoordinateSystemInformation.ControlVCS = CoordinateSystemUtils.Instance.QueryVerticalCoordinateSystemName(project.ProjectSpatialReference);

                // A user-chosen transformation in the advanced parameters takes priority over the
                // computed default.
                if (project.HasAdvancedProjectParameter(AdvancedProjectParametersEnum.ImageToProjectGeoTransformation))
                {
                    CoordinateSystemInformation.Transformation = project.GetAdvancedProjectParameter(AdvancedProjectParametersEnum.ImageToProjectGeoTransformation);
                }
                else
                {
                    // The extent query runs through QueuedTask.Run, the ArcGIS Pro worker queue.
                    Envelope projectExtentEnvelope = await QueuedTask.Run(async () =>
                    {
                        Envelope envelope = await project.GetProjectExtentAsync();
                        return envelope;
                    });

                    CoordinateSystemInformation.Transformation = GeometryUtils.Instance.GetDefaultTransformationName(project.SourceImageSpatialReference, project.ProjectSpatialReference, projectExtentEnvelope, true);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so report building goes on with partial
                // coordinate system data.
                if (Debugger.IsAttached)
                    Debugger.Break();
                Drone2MapLogger.Error(ex, "ReportContents", "InitializeCoordinateSystemInfoAsync");
                Drone2MapLogger.Error("Error building report contents", "ReportContents", "InitializeCoordinateSystemInfoAsync");
            }
        }
    }
}
