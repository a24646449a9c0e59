/*
 * Fills the "closer look" section of a processing report from the quality checks in a
 * ReportContentsJSON, writing the results into the shared CloserLookInfo object. CloserLookInfo is
 * first reset to defaults. The calibrated images, camera calibration, reprojection error, average
 * observations, control and checkpoint checks are then read in that order. Each flagged or
 * informational case adds a (help link, flag image HTML) pair to a local list and may also
 * override a per-section image and description. The list is stored, and the section marked
 * visible, only if the whole pass finishes.
 */
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Windows;
using static ArcGIS.Desktop.Drone2Map.ProcessingReport.ReportContents;
using static ArcGIS.Desktop.Drone2Map.ProcessingReport.ReportContentsJSON;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    internal partial class ReportContents
    {
        /// <summary>
        /// Gets a check by taking the first QualityCheck with a matching Name, so a missing check
        /// yields null and only the first of any duplicates is used. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        private void InitializeCloserLookInfo(IDroneProject project, ReportContentsJSON report)
        {
            // The defaults are set before the try block, so a failure leaves an empty, hidden
            // closer-look section.
            CloserLookInfo.CloserLooks = new List<(string link, string imgSrc)>();
            CloserLookInfo.ShowCloserLooks = false;
            CloserLookInfo.ReprojectionErrorImg = ProcessingReportUtils.GenericCheckMarkGreenImage;
            CloserLookInfo.ReprojectionErrorDesc = ""; // no help for reproj if all goes well
            CloserLookInfo.OptimizedCameraParametersImg = ProcessingReportUtils.GenericCheckMarkGreenImage;
            // This info link stays unless the camera calibration check carries a Warning flag.
            CloserLookInfo.OptimizedCameraParametersDesc = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.OptimizedCameraParametersFlagInfo, null);
            // Control and checkpoint sections show the warning image by default; their text stays
            // empty unless their check has a Warning flag.
            CloserLookInfo.ControlImg = ProcessingReportUtils.GenericWarningImage;
            CloserLookInfo.ControlDesc = "";
            CloserLookInfo.CheckpointsImg = ProcessingReportUtils.GenericWarningImage;
            CloserLookInfo.CheckpointsDesc = "";

            try
            {
                // Items collect here and are published only at the end of the try block, so a
                // partial list is never shown.
                List<(string link, string imgSrc)> items = new List<(string, string)>();

                // If QualityChecks itself is null, this throws and control passes to the catch
                // block.
                QualityCheck CalibratedImagesCheck = report.QualityChecks.FirstOrDefault(x => x.Name == QualityCheckTypeEnum.CalibratedImages);
                if(CalibratedImagesCheck != null)
                {
                    string flagImg = ProcessingReportUtils.Instance.GetQualityCheckFlagHTML(CalibratedImagesCheck);
                    // Only Warning and Error add an item, each with its own help link; None or any
                    // other flag adds nothing.
                    if (CalibratedImagesCheck.Flag == QualityCheckFlagEnum.Warning)
                    {
                        string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.CalibratedImagesCloserLookWarning, null);
                        items.Add((helpLink, flagImg));
                    }
                    else if (CalibratedImagesCheck.Flag == QualityCheckFlagEnum.Error)
                    {
                        string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.CalibratedImagesCloserLookError, null);
                        items.Add((helpLink, flagImg));
                    }
                }


                QualityCheck CameraCheck = report.QualityChecks.FirstOrDefault(x => x.Name == QualityCheckTypeEnum.CameraCalibration);
                if (CameraCheck != null)
                {
                    string flagImg = ProcessingReportUtils.Instance.GetQualityCheckFlagHTML(CameraCheck);
                    // Only a Warning flag is acted on here; any other flag keeps the default green
                    // image and info text and adds no item.
                    if (CameraCheck.Flag == QualityCheckFlagEnum.Warning)
                    {
                        string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.CameraCalibrationCloserLookError, null);
                        items.Add((helpLink, flagImg));
                        CloserLookInfo.OptimizedCameraParametersImg = flagImg;
                        CloserLookInfo.OptimizedCameraParametersDesc = ProcessingReportStrings.CameraParametersFlagWarning;
                    }
                }

                QualityCheck ReprojectionCheck = report.QualityChecks.FirstOrDefault(x => x.Name == QualityCheckTypeEnum.MeanReprojectionError);
                // The overall RMS is formatted with two decimals for the help text, for example
                // 0.4567 becomes "0.46", using the current culture's separator.
                string meanReproErr = report.dOverallRMS.ToString("N2");
                // No reprojection error to show
                if (ReprojectionCheck == null || ReprojectionCheck.Flag == QualityCheckFlagEnum.None)
                {
                    // This repeats the default image; only the description changes, to the info
                    // link carrying the RMS value.
                    CloserLookInfo.ReprojectionErrorImg = ProcessingReportUtils.GenericCheckMarkGreenImage;
                    CloserLookInfo.ReprojectionErrorDesc = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.ReprojectionErrorFlagInfo, meanReproErr);
                }
                else
                {
                    string flagImg = ProcessingReportUtils.Instance.GetQualityCheckFlagHTML(ReprojectionCheck);
                    // Warning and Error choose different help links but both replace the section
                    // image with the check's flag image.
                    if (ReprojectionCheck.Flag == QualityCheckFlagEnum.Warning)
                    {
                        string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.ReprojectionCloserLookWarning, null);
                        items.Add((helpLink, flagImg));
                        CloserLookInfo.ReprojectionErrorImg = flagImg;
                    }
                    else if (ReprojectionCheck.Flag == QualityCheckFlagEnum.Error)
                    {
                        string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.ReprojectionCloserLookError, null);
                        items.Add((helpLink, flagImg));
                        CloserLookInfo.ReprojectionErrorImg = flagImg;
                    }
                    // This runs for every non-None flag, including flags other than Warning and
                    // Error, which add no item but still get this description.
                    CloserLookInfo.ReprojectionErrorDesc = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.ReprojectionErrorFlagWarning, meanReproErr);
                }


                QualityCheck AvgObservationCheck = report.QualityChecks.FirstOrDefault(x => x.Name == QualityCheckTypeEnum.AverageObservations);
                if (AvgObservationCheck != null)
                {
                    // The extra braces below only open a nested block; they add no condition.
                    string flagImg = ProcessingReportUtils.Instance.GetQualityCheckFlagHTML(AvgObservationCheck);
                    {
                        // Any flag other than None adds an item, with no separate Warning or Error
                        // handling.
                        if (AvgObservationCheck.Flag != QualityCheckFlagEnum.None)
                        {
                            string info = "<span class=\"avg-num-observations\">{0}</span>";
                            // The value comes from SummaryInfo, not from this check, so it
                            // reflects whatever SummaryInfo holds at this point; 12.345 becomes
                            // <span class="avg-num-observations">12.35</span>.
                            string numObsStr = String.Format(info, SummaryInfo.AverageObservations.ToString("N2"));
                            // The span is inserted at the {0} placeholder of the warning template.
                            string helpLink = string.Format(ProcessingReportUtils.AverageObservationCloserLookWarning, (object)numObsStr);
                            items.Add((helpLink, flagImg));
                        }
                    }
                }



                QualityCheck ControlCheck = report.QualityChecks.FirstOrDefault(x => x.Name == QualityCheckTypeEnum.Control);
                // A missing or unflagged control check still adds an info item with the generic
                // warning image.
                if (ControlCheck == null || ControlCheck.Flag == QualityCheckFlagEnum.None)
                {
                    string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.ControlCloserLookInfo, null);
                    string imgSrc = ProcessingReportUtils.GenericWarningImage;
                    items.Add((helpLink, imgSrc));
                    CloserLookInfo.ControlImg = ProcessingReportUtils.GenericWarningImage;
                }
                else
                {
                    // With a Warning, the list item uses the check's own flag image while
                    // ControlImg stays the generic warning image; an Error flag adds no item and
                    // keeps the defaults.
                    if (ControlCheck.Flag == QualityCheckFlagEnum.Warning)
                    {
                        string flagImg = ProcessingReportUtils.Instance.GetQualityCheckFlagHTML(ControlCheck);
                        string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.ControlCloserLookWarning, null);
                        items.Add((helpLink, flagImg));
                        CloserLookInfo.ControlImg = ProcessingReportUtils.GenericWarningImage;
                        CloserLookInfo.ControlDesc = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.ControlFlagWarning, null);
                    }
                }

                QualityCheck CheckpointCheck = report.QualityChecks.FirstOrDefault(x => x.Name == QualityCheckTypeEnum.CheckPoint);
                // A missing or unflagged checkpoint check also adds an info item.
                if (CheckpointCheck == null || CheckpointCheck.Flag == QualityCheckFlagEnum.None)
                {
                    CloserLookInfo.CheckpointsImg = ProcessingReportUtils.GenericWarningImage;
                    string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.CheckpointCloserLookInfo, null);
                    string imgSrc = ProcessingReportUtils.GenericWarningImage;
                    items.Add((helpLink, imgSrc));
                }
                else
                {
                    // A Warning flag adds an item with the check's flag image and sets the warning
                    // text; an Error flag adds nothing and keeps the defaults.
                    if (CheckpointCheck.Flag == QualityCheckFlagEnum.Warning)
                    {
                        string flagImg = ProcessingReportUtils.Instance.GetQualityCheckFlagHTML(CheckpointCheck);
                        string helpLink = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.CheckpointCloserLookWarning, null);
                        items.Add((helpLink, flagImg));
                        CloserLookInfo.CheckpointsImg = ProcessingReportUtils.GenericWarningImage;
                        CloserLookInfo.CheckpointsDesc = ProcessingReportUtils.Instance.GetLocalizedHelpLink(ReportLinkEnum.CheckpointFlagWarning, null);
                    }
                }

                CloserLookInfo.CloserLooks = items;
                // The section is shown only when at least one item was collected.
                CloserLookInfo.ShowCloserLooks = items.Any();
            }
            catch (Exception ex)
            {
                // When a debugger is attached, it stops here first; the exception and a generic
                // message are then logged, and CloserLookInfo keeps the defaults plus any section
                // values set before the failure.
                if (Debugger.IsAttached)
                    Debugger.Break();
                Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeCloserLookInfo));
                Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeCloserLookInfo));
            }
        }
    }
}
