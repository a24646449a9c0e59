using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// The report's summary, adjust images, image positioning, exterior position, control point
    /// and check point sections. As in the other sections, every field gets its default before
    /// the try, so a failure part-way still leaves each field the template reads with a value.
    /// </summary>
    internal partial class ReportContents
    {
        private async Task InitializeSummaryInfoAsync(IDroneProject project, ReportContentsJSON report)
        {
            SummaryInfo.ProjectName = "";
            SummaryInfo.ImagesTotal = 0;
            SummaryInfo.ImagesUsed = 0;
            SummaryInfo.ImagesPercentUsed = 0.0;
            SummaryInfo.AverageObservations = 0.0;
            SummaryInfo.MeanReprojectionError = "";
            SummaryInfo.Resolution = "";
            SummaryInfo.CoverageArea = "";
            SummaryInfo.ProcessingTime = "";

            try
            {
                SummaryInfo.ProjectName = project.Name;

                // Images that processing dropped or that were disabled or filtered out count toward
                // the total only.
                var images = project.ProjectImages;
                int imagesUsed = images.Count(img => !img.IsDropped && !img.IsDisabledOrFiltered);
                SummaryInfo.ImagesTotal = images.Count;
                SummaryInfo.ImagesUsed = imagesUsed;
                SummaryInfo.ImagesPercentUsed = images.Count > 0 ? imagesUsed / (double)images.Count : 0.0;

                SummaryInfo.AverageObservations = GetAverageObservations(report);
                SummaryInfo.MeanReprojectionError = report.dOverallRMS.ToString("N2");
                SummaryInfo.Resolution = ProcessingReportUtils.Instance.GetProjectResolution(project, report.m_dMettersPerUnit_SRS, report.dResolution);
                SummaryInfo.ProcessingTime = ProcessingReportUtils.Instance.GetProcessingTime(project, AdvancedProjectParametersEnum.LastTotalProcessingTime);

                // The coverage is a geodesic area in square meters, shown in square kilometers.
                double area = await ProcessingReportUtils.Instance.GetProjectCoverageAreaAsync(project);
                SummaryInfo.CoverageArea = (area / 1000000.0).ToString("N3");
            }
            catch (Exception ex)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeSummaryInfoAsync), ServiceContracts.ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeSummaryInfoAsync), ServiceContracts.ApplicationLoggerType.Main);
            }
        }

        /// <summary>
        /// The mean number of images (rays) that observe a tie point: nFolds[i] counts the points
        /// seen in i images, so the mean is the sum of i * nFolds[i] over the sum of nFolds[i].
        /// Points seen in fewer than two images are not tie points and are left out, as the folds
        /// section leaves them out. 0 when there are none.
        /// </summary>
        internal static double GetAverageObservations(ReportContentsJSON report)
        {
            double points = 0;
            double observations = 0;
            for (int i = 2; i < report.nFolds.Count; i++)
            {
                points += report.nFolds[i].Fold;
                observations += (double)i * report.nFolds[i].Fold;
            }
            return points > 0 ? observations / points : 0.0;
        }

        private Task InitializeAdjustImagesInfoAsync(IDroneProject project, ReportContentsJSON report)
        {
            AdjustImagesStepInfo.ProcessingTime = "";
            AdjustImagesStepInfo.ImageScale = "";
            AdjustImagesStepInfo.MatchingNeighborhood = "";
            AdjustImagesStepInfo.RefineAdjustment = "";
            AdjustImagesStepInfo.RollingShutter = false;
            AdjustImagesStepInfo.FixImageLocation = false;
            AdjustImagesStepInfo.UseImageOrientations = false;
            AdjustImagesStepInfo.MeanReprojectionError = "";

            try
            {
                AdjustImagesStepInfo.ProcessingTime = ProcessingReportUtils.Instance.GetProcessingTime(project, AdvancedProjectParametersEnum.LastAdjustProcessingTime);
                AdjustImagesStepInfo.MeanReprojectionError = report.dOverallRMS.ToString("N2");
                AdjustImagesStepInfo.ImageScale = ProcessingReportUtils.Instance.GetImageScale(project);
                AdjustImagesStepInfo.MatchingNeighborhood = ProcessingReportUtils.Instance.GetMatchingNeighborhood(project);
                AdjustImagesStepInfo.RefineAdjustment = ProcessingReportUtils.Instance.GetRefineAdjustmentScale(project);
                AdjustImagesStepInfo.RollingShutter = ProcessingReportUtils.Instance.GetRollingShutterMode(project);
                AdjustImagesStepInfo.FixImageLocation = ProcessingReportUtils.Instance.GetFixImageLocation(project);
                AdjustImagesStepInfo.UseImageOrientations = ProcessingReportUtils.Instance.GetUseImageOrientations(project);
            }
            catch (Exception ex)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeAdjustImagesInfoAsync), ServiceContracts.ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeAdjustImagesInfoAsync), ServiceContracts.ApplicationLoggerType.Main);
            }

            // The tie points and folds belong to the adjust step; each catches its own failures.
            InitializeTiePointInfo(project, report);
            InitializeFoldsInfo(project, report);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The a priori accuracy of the used images' GPS positions: the mean of the accuracies the
        /// images give for each axis, over the images that give one.
        /// </summary>
        private void InitializeImagePositioningDeviations(IDroneProject project, ReportContentsJSON report)
        {
            ImagePositioningDeviations.ShowImagePositioningDeviations = false;
            ImagePositioningDeviations.ImagesWithAccuracy = 0;
            ImagePositionStandardDeviation.X = 0.0;
            ImagePositionStandardDeviation.Y = 0.0;
            ImagePositionStandardDeviation.Z = 0.0;

            try
            {
                var images = UsedImagesWithAccuracy(project);
                if (images.Count == 0)
                    return;
                ImagePositioningDeviations.ShowImagePositioningDeviations = true;
                ImagePositioningDeviations.ImagesWithAccuracy = images.Count;
                ImagePositionStandardDeviation.X = images.Average(img => img.XAccuracy.Value);
                ImagePositionStandardDeviation.Y = images.Average(img => img.YAccuracy.Value);
                ImagePositionStandardDeviation.Z = images.Average(img => img.ZAccuracy.Value);
            }
            catch (Exception ex)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeImagePositioningDeviations), ServiceContracts.ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeImagePositioningDeviations), ServiceContracts.ApplicationLoggerType.Main);
            }
        }

        /// <summary>
        /// The standard deviation of the used images' exterior (camera) positions for each axis, as
        /// the root mean square of the images' position accuracies.
        /// </summary>
        private void InitializeExteriorPositionStandardDev(IDroneProject project, ReportContentsJSON report)
        {
            ExteriorPositionStandardDeviation.ShowExteriorPositionStandardDeviation = false;
            ExteriorPositionStandardDeviation.X = "";
            ExteriorPositionStandardDeviation.Y = "";
            ExteriorPositionStandardDeviation.Z = "";
            ExteriorPositionStandardDeviation.Units = "";

            try
            {
                var images = UsedImagesWithAccuracy(project);
                if (images.Count == 0)
                    return;
                ExteriorPositionStandardDeviation.ShowExteriorPositionStandardDeviation = true;
                ExteriorPositionStandardDeviation.X = Math.Sqrt(images.Average(img => img.XAccuracy.Value * img.XAccuracy.Value)).ToString("N3");
                ExteriorPositionStandardDeviation.Y = Math.Sqrt(images.Average(img => img.YAccuracy.Value * img.YAccuracy.Value)).ToString("N3");
                ExteriorPositionStandardDeviation.Z = Math.Sqrt(images.Average(img => img.ZAccuracy.Value * img.ZAccuracy.Value)).ToString("N3");
                ExteriorPositionStandardDeviation.Units = ProcessingReportUtils.Instance.GetUnitsString(report.m_dMettersPerUnit_SRS);
            }
            catch (Exception ex)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeExteriorPositionStandardDev), ServiceContracts.ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeExteriorPositionStandardDev), ServiceContracts.ApplicationLoggerType.Main);
            }
        }

        private static List<OMDroneProjectImage> UsedImagesWithAccuracy(IDroneProject project) =>
            project.ProjectImages
                .OfType<OMDroneProjectImage>()
                .Where(img => !img.IsDropped && !img.IsDisabledOrFiltered
                    && img.XAccuracy.HasValue && img.YAccuracy.HasValue && img.ZAccuracy.HasValue)
                .ToList();

        private void InitializeControlPointInfo(IDroneProject project, ReportContentsJSON report)
        {
            InitializeGeolocationInfo(ControlInfo, ControlType.Gcp, project, report, report.m_GCPRMSEX, report.m_GCPRMSEY, report.m_GCPRMSEZ, nameof(InitializeControlPointInfo));
            // ControlPointInfo says which kinds of control the project has, so the template shows
            // the geolocation sections only for those.
            ControlPointInfo.HasControl = ControlInfo.HasPoints;
        }

        private void InitializeCheckPointInfo(IDroneProject project, ReportContentsJSON report)
        {
            InitializeGeolocationInfo(CheckPointInfo, ControlType.CheckPoint, project, report, report.m_CheckRMSEX, report.m_CheckRMSEY, report.m_CheckRMSEZ, nameof(InitializeCheckPointInfo));
            ControlPointInfo.HasCheckPoints = CheckPointInfo.HasPoints;
        }

        /// <summary>
        /// Fills a control or check point section: the number of points with image links, their
        /// RMSE by axis and the flag that compares the RMSE with the tolerance for the type.
        /// </summary>
        private static void InitializeGeolocationInfo(dynamic info, ControlType type, IDroneProject project, ReportContentsJSON report,
            double rmseX, double rmseY, double rmseZ, string caller)
        {
            info.HasPoints = false;
            info.Description = "";
            info.RMSEX = "";
            info.RMSEY = "";
            info.RMSEZ = "";
            info.FlagImage = "";

            try
            {
                int linkedPoints = project.ControlPointCollection.Points.Count(x => x.ControlType.Type == type && x.ImageLinks > 0);
                info.HasPoints = linkedPoints > 0;
                if (linkedPoints == 0)
                    return;
                string units = ProcessingReportUtils.Instance.GetUnitsString(report.m_dMettersPerUnit_SRS);
                info.Description = ProcessingReportUtils.Instance.GetGeolocationQualityCheckHTML(type, project, rmseX, rmseY, rmseZ, units);
                info.RMSEX = rmseX.ToString("N3");
                info.RMSEY = rmseY.ToString("N3");
                info.RMSEZ = rmseZ.ToString("N3");
                info.FlagImage = ProcessingReportUtils.Instance.GetGeolocationFlagHTML(type, report.dResolution, rmseX, rmseY, rmseZ);
            }
            catch (Exception ex)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex, nameof(ReportContents), caller, ServiceContracts.ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), caller, ServiceContracts.ApplicationLoggerType.Main);
            }
        }
    }
}
