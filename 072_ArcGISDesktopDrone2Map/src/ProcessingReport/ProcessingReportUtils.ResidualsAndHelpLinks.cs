/*
 * Supplies processing-report helpers that compute per-axis root-mean-square control point
 * residuals from differences returned by the native service, send help links to a local help topic
 * or the browser, write a debug adjustment report when a development registry value names a
 * folder, and look up localized help links. The residual and help-link methods log exceptions and
 * return a default, while the debug report method lets exceptions reach its caller. The help-link
 * methods both search the class's ReportLinks collection.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using Microsoft.Win32;
using Newtonsoft.Json;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// Helper class for processing report build.
    /// </summary>
    internal partial class ProcessingReportUtils
    {
        /// <summary>
        /// Each axis result is the square root of the summed squared differences divided by the
        /// linked point count; for example, two linked points with DX of 3 and 4 give sqrt((9 + 16)
        /// / 2), about 3.54. A null project or any exception yields zeros for all axes.
        /// </summary>
        private (double ResidualX, double ResidualY, double ResidualZ) GetControlPointResiduals(IDroneProject project, ControlType controlType)
        {
            if (project == null)
            {
                return (0, 0, 0);
            }

            try
            {
                double xx = 0;
                double yy = 0;
                double zz = 0;

                // Points with no image links are left out of the divisor.
                int count =
                    project.ControlPointCollection.Points.Where(x =>
                        x.ControlType.Type == controlType && (x).ImageLinks > 0).Count();

                IProjectOutput tiePointTable = project.ProjectOutputs.FirstOrDefault(x =>
                    x.Type == ProjectProductTypeEnum.TiepointTable);

                IProjectOutput solutionPointsTable = project.ProjectOutputs.FirstOrDefault(x =>
                    x.Type == ProjectProductTypeEnum.SolutionPointTable);

                // Gcp maps to code 2 and every other control type maps to 3; the same code is sent
                // to the native service and used to filter the returned differences.
                int type = controlType == ControlType.Gcp ? 2 : 3;

                // Both the solution points table and the tie point table must exist before
                // differences can be read. Without them the sums stay zero and the result is 0 for
                // each axis.
                if (!string.IsNullOrEmpty(tiePointTable?.OutputPath) &&
                    !string.IsNullOrEmpty(solutionPointsTable?.OutputPath))
                {
                    // The native service returns the differences as JSON text, which is
                    // deserialized into ControlPointDiff records; a parse or service failure goes
                    // to the catch block.
                    string diffString = Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetControlDifferences(
                        solutionPointsTable.OutputPath, tiePointTable.OutputPath, type);

                    List<ControlPointDiff> diffs = JsonConvert.DeserializeObject<List<ControlPointDiff>>(diffString);

                    foreach (ControlPointDiff controlPointDiff in diffs)
                    {
                        // Only records whose Type equals the requested code add to the sums.
                        if (controlPointDiff.Type == type)
                        {
                            xx += controlPointDiff.DX * controlPointDiff.DX;
                            yy += controlPointDiff.DY * controlPointDiff.DY;
                            zz += controlPointDiff.DZ * controlPointDiff.DZ;
                        }
                    }
                }

                // The divisor counts only points of this control type that have image links, while
                // the sums cover every diff of the matching type, so the two sets can differ. With
                // no such points count is 0, and the result is (0, 0, 0).
                if (count == 0)
                {
                    return (0, 0, 0);
                }

                return (Math.Sqrt(xx / count), Math.Sqrt(yy / count), Math.Sqrt(zz / count));
            }
            catch (Exception e)
            {
                // After logging, control falls through to the zero result below.
                Drone2MapLogger.Error(e, nameof(ProcessingReportUtils), nameof(GetControlPointResiduals),
                    ApplicationLoggerType.Main);
            }

            return (0, 0, 0);
        }

        /// <summary>
        /// With local help on, the regex strips the scheme, the host and the first path segment, so
        /// a URL with host h and path x/y/z.htm yields y/z.htm. That remainder selects a report
        /// link whose help topic is shown. Otherwise the URL opens in the browser, and any
        /// exception is logged.
        /// </summary>
        internal void HandleHelpLink(string linkUrl)
        {
            try
            {
                if (HelpUtils.GetUseLocalHelp())
                {
                    string referencePath =
                        Regex.Replace(linkUrl, @"https:\/\/[^\/]+\/+[^\/]+\/", string.Empty);

                    // The first link whose URL contains the remainder wins, and an empty remainder
                    // matches the first link in the collection.
                    ProcessingReportLink link = ReportLinks.FirstOrDefault(x => x.LinkURL.Contains(referencePath));
                    if (link != null)
                    {
                        FrameworkApplication.ShowHelpTopic(link.HelpTopicsID);
                        return;
                    }
                }
                // Reached when local help is off or no report link matched.
                Drone2MapModule.Instance.OpenUrl(linkUrl);
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(ProcessingReportUtils), nameof(HandleHelpLink),
                    ApplicationLoggerType.Main);
            }
        }

        /// <summary>
        /// Does nothing unless the current user's Development key exists and holds an OMReportPath
        /// value. The mosaic dataset, solution table, solution point table and tie point table
        /// outputs must all exist, since their paths are read without null checks and exceptions
        /// are not caught here.
        /// </summary>
        internal void TryOutputOMReportForDebug(IDroneProject project)
        {
            string keyName = $@"Software\ESRI\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\Development";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName);
            if (key != null)
            {
                object reportPath = key.GetValue("OMReportPath");
                // The key is closed as soon as the value is read, before the report work starts.
                key.Close();
                if (reportPath != null)
                {
                    // The same fresh temp directory serves as both the report folder and the DEM
                    // path.
                    var tempPath = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
                    IProjectOutput mdOutput =
                        project.ProjectOutputs.FirstOrDefault(x =>
                            x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset);

                    IProjectOutput solutionTable =
                        project.ProjectOutputs.FirstOrDefault(x =>
                            x.Type == ProjectProductTypeEnum.SolutionTable);

                    IProjectOutput solutionPointTable =
                        project.ProjectOutputs.FirstOrDefault(x =>
                            x.Type == ProjectProductTypeEnum.SolutionPointTable);

                    IProjectOutput controlPointTable =
                        project.ProjectOutputs.FirstOrDefault(x =>
                            x.Type == ProjectProductTypeEnum.TiepointTable);

                    string outputFolder = Convert.ToString(reportPath.ToString());

                    if (!Directory.Exists(outputFolder))
                        Directory.CreateDirectory(outputFolder);

                    // The native service writes the report to index.html inside the registry-named
                    // folder.
                    string outputPath = FileUtils.Instance.NormalizePath(Path.Combine(outputFolder, "index.html"));

                    QualityReportParameters param = new QualityReportParameters()
                    {
                        FgdbPath = project.ProjectDataGdbPath,
                        MdPath = mdOutput.OutputPath,
                        SolutionTablePath = solutionTable.OutputPath,
                        SolutionPointsTablePath = solutionPointTable.OutputPath,
                        ControlPointsTablePath = controlPointTable.OutputPath,
                        ProjectName = project.Name,
                        OutReportFile = outputPath,
                        OutReportFolder = tempPath,
                        DemPath = tempPath
                    };

                    Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GenerateAdjustmentReport(param);
                }
            }
        }
        /// <summary>
        /// The optional argument is passed on unchanged to the matching link, and an empty string
        /// is returned when no link has this enum value.
        /// </summary>
        internal string GetLocalizedHelpLink(ReportLinkEnum linkEnum, string str = null)
        {
            ProcessingReportLink link = ReportLinks.FirstOrDefault(x => x.LinkEnum == linkEnum);
            if (link != null)
            {
                return link.GetLocalizedHelpLink(str);
            }
            return "";
        }
    }
}
