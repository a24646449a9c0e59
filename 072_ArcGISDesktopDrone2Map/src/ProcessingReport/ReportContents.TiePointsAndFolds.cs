/*
 * Fills the report's tie-point residual statistics and its fold data. The statistics come from the
 * project's solution point table output, which the native service returns as JSON, and only the
 * first array element is read. The fold data comes from the report's nFolds list. Each method
 * first writes default values, so a missing output or an exception leaves zeros or empty lists,
 * and errors are logged rather than rethrown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    internal partial class ReportContents
    {
        private void InitializeTiePointInfo(IDroneProject project, ReportContentsJSON report)
        {
            // These defaults stay in place when the project has no solution point table, when the
            // JSON is empty or not an array, or when a call throws.
            TiePointInfo.Min = 0.0;
            TiePointInfo.Max = 0.0;
            TiePointInfo.Median = 0.0;
            TiePointInfo.Mean = 0.0;
            try
            {
                var tiePointResiduals = project.ProjectOutputs.FirstOrDefault(x => { return x.Type == Product.ProjectProductTypeEnum.SolutionPointTable; });
                if (tiePointResiduals != null)
                {
                    // The native service takes the table's output path and returns a JSON string;
                    // a result that is not an array makes the as cast yield null.
                    JArray ja = JsonConvert.DeserializeObject(Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetTiePointResiduals(tiePointResiduals.OutputPath)) as JArray;
                    if ((ja != null) && (ja.Count > 0))
                    {
                        JObject jo = ja[0] as JObject;
                        if (jo != null)
                        {
                            // A missing key falls back to 0.0, and the format keeps up to three
                            // decimals with no trailing zeros, so 1.23456 becomes "1.235" and 2.5
                            // stays "2.5".
                            TiePointInfo.Min = string.Format("{0:0.###}",
                                jo.ContainsKey("Min") ? jo["Min"] : 0.0) ?? "";
                            TiePointInfo.Max = string.Format("{0:0.###}",
                                jo.ContainsKey("Max") ? jo["Max"] : 0.0) ?? "";
                            TiePointInfo.Median = string.Format("{0:0.###}",
                                jo.ContainsKey("Median") ? jo["Median"] : 0.0) ?? "";
                            TiePointInfo.Mean = string.Format("{0:0.###}",
                                jo.ContainsKey("Mean") ? jo["Mean"] : 0.0) ?? "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeTiePointInfo), ServiceContracts.ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeTiePointInfo), ServiceContracts.ApplicationLoggerType.Main);
            }
        }
        private void InitializeFoldsInfo(IDroneProject project, ReportContentsJSON report)
        {
            FoldsInfo.Rays = new List<int>();
            FoldsInfo.Points = new List<int>();
            try
            {
                List<int> rays = new List<int>();
                List<long> folds = new List<long>();
                // Indexing starts at 2, so the first two entries are skipped and each remaining
                // index goes into Rays; with five entries, Rays is [2, 3, 4] and Points holds the
                // Fold values of entries 2 to 4, while two or fewer entries give empty lists.
                for (int i = 2; i < report.nFolds.Count; i++)
                {
                    rays.Add(i);
                    folds.Add(report.nFolds[i].Fold);
                }
                // The lists are assigned only after the loop finishes, so a failure partway
                // through leaves the empty lists set above.
                FoldsInfo.Rays = rays;
                FoldsInfo.Points = folds;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeFoldsInfo), ServiceContracts.ApplicationLoggerType.Main);
                Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeFoldsInfo), ServiceContracts.ApplicationLoggerType.Main);
            }
        }
    }
}
