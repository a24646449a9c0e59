/*
 * Fills the densification section of the processing report from the project. All fields are first
 * reset to empty or false. Inside a try block the section is then marked visible, the point cloud
 * density is read, and three flags record whether project area, waterbody and correction feature
 * outputs exist. Any exception is logged and swallowed.
 */
using System;
using System.Diagnostics;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport {
    internal partial class ReportContents {
        //
        // Densification Tab
        //

        private void InitializeDensificationInfo(IDroneProject project, ReportContentsJSON report) {
            // Defaults come before the try, so any field not reached when an exception is thrown
            // keeps its empty or false value.
            DensificationInfo.ShowDensificationInfo = false;
            DensificationInfo.PointCloudDensity = "";
            DensificationInfo.NumberOfTiles = "";
            DensificationInfo.HasProjectArea = false;
            DensificationInfo.HasWaterBodies = false;
            DensificationInfo.HasCorrectionFeatures = false;
            DensificationInfo.ProcessingTime = "";

            try {
                // This is set before the work that can fail, so an exception still leaves the
                // section shown with partial data.
                DensificationInfo.ShowDensificationInfo = true;
                DensificationInfo.PointCloudDensity = ProcessingReportUtils.Instance.GetPointCloudDensity(project);
                // Each flag is true when at least one project output has the matching type; with
                // no outputs all three stay false.
                DensificationInfo.HasProjectArea = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.ProjectArea);
                DensificationInfo.HasWaterBodies = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.Waterbody);
                DensificationInfo.HasCorrectionFeatures = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.CorrectionFeature);
            }
            catch (Exception ex) {
                // Breaks only when a debugger is attached. In every case the exception is then
                // logged and not rethrown.
                if (Debugger.IsAttached)
                    Debugger.Break();
                Drone2MapLogger.Error(ex, "ReportContents", "InitializeDensificationInfo");
                Drone2MapLogger.Error("Error building report contents", "ReportContents", "InitializeDensificationInfo");
            }
        }
    }
}
