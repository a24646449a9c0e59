/*
 * Fills in the project-info section of a processing report and turns the report's section objects
 * into one indented JSON string. InitializeProjectInfoAsync first resets the resolution and
 * feature flags, then copies the project-type flags. Next it sets the resolution and checks
 * whether the project-area, water-body and correction-feature outputs hold any features, running
 * each check through QueuedTask. ToJson collects each section's dictionary under a fixed key,
 * numbers the camera-calibration entries, and serializes the result with Newtonsoft.Json.
 */
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Drone2Map;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    internal partial class ReportContents
    {
        #region Private Variables

        /// <summary>
        /// The settings
        /// https://learn.microsoft.com/en-us/dotnet/api/system.dynamic.dynamicobject?view=net-8.0
        /// </summary>
        private object _settings = new ObservableDynamicObject();

        /// <summary>
        /// The SummaryInfo
        /// </summary>
        private object _summaryInfo = new ObservableDynamicObject();

        private object _adjustImageStepInfo = new ObservableDynamicObject();
        private object _tiePointInfo = new ObservableDynamicObject();
        private object _foldsInfo = new ObservableDynamicObject();
        /// <summary>
        /// A list rather than a single object because a report can carry several calibration
        /// entries, and each one gets its own numbered key in ToJson.
        /// </summary>
        private List<object> _optimizedCameraCalibrationInfo = new List<object>();
        private object _imagePositionDeviationInfo = new ObservableDynamicObject();
        private object _exteriorPositionStandardDeviation = new ObservableDynamicObject();
        private object _imagePositioningDeviations = new ObservableDynamicObject();
        private object _overlapMapStandardDeviation = new ObservableDynamicObject();
        private object _controlPointInfo = new ObservableDynamicObject();
        private object _closerLookInfo = new ObservableDynamicObject();
        private object _densificationInfo = new ObservableDynamicObject();
        private object _controlInfo = new ObservableDynamicObject();
        private object _checkpointInfo = new ObservableDynamicObject();
        private object _systemInfo = new ObservableDynamicObject();
        private object _coordinateSystemInformation = new ObservableDynamicObject();
        private object _productSettings2D = new ObservableDynamicObject();
        private object _productSettings3D = new ObservableDynamicObject();
        private object _projectInfo = new ObservableDynamicObject();

        /// <summary>
        /// Returns with nothing changed when project is null. Exceptions from the type-flag lines
        /// run before the try block, so they reach the caller, while failures inside the try are
        /// only logged.
        /// </summary>
        private async Task InitializeProjectInfoAsync(IDroneProject project, ReportContentsJSON report)
        {
            if (project == null)
                return;

            // These defaults are set before the try block, so any value the try never reaches
            // keeps an empty resolution or a false flag.
            ProjectInfo.ProjectResolution = "";
            ProjectInfo.ProcessingArea = false;
            ProjectInfo.WaterbodyMask = false;
            ProjectInfo.CorrectionFeature = false;

            ProjectInfo.IsThermal = project.IsThermalProject;
            // A pansharpened project is reported as multispectral even when IsMultispectralProject
            // is false.
            ProjectInfo.IsMultispectral = project.IsMultispectralProject || project.IsPansharpenedProject;
            ProjectInfo.IsSUREProcessing = Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project);
            ProjectInfo.IsPanchromatic = project.IsPanchromaticProject;

            try
            {
                // The resolution string is derived from the report's meters-per-unit value for its
                // spatial reference and its resolution value.
                ProjectInfo.ProjectResolution = ProcessingReportUtils.Instance.GetProjectResolution(project, report.m_dMettersPerUnit_SRS, report.dResolution);

                // Get project area feature class 
                var prjAreaOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ProjectArea);
                // FirstOrDefault takes the first output of this type. When there is none, the
                // result is false and no dataset query runs; otherwise FeaturesExistAsync is
                // awaited inside QueuedTask.Run.
                var prjAreaExists = prjAreaOutput == null ? false : await QueuedTask.Run(async () =>
                {
                    return await DatasetUtils.Instance.FeaturesExistAsync(prjAreaOutput.OutputPath, "");
                });
                // The flag is true only when the output exists and its feature check returned
                // true.
                ProjectInfo.ProcessingArea = prjAreaOutput != null && prjAreaExists;

                // Get water body feature class
                var waterbodyOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Waterbody);
                var waterbodyExists = waterbodyOutput == null ? false : await QueuedTask.Run(async () =>
                {
                    return await DatasetUtils.Instance.FeaturesExistAsync(waterbodyOutput.OutputPath, "");
                });
                // Same rule as the processing-area flag: the output must exist and contain
                // features.
                ProjectInfo.WaterbodyMask = waterbodyOutput != null && waterbodyExists;

                // Get correction features
                var corrFeatOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.CorrectionFeature);
                var corrFeatExists = corrFeatOutput == null ? false : await QueuedTask.Run(async () =>
                {
                    return await DatasetUtils.Instance.FeaturesExistAsync(corrFeatOutput.OutputPath, "");
                });
                // Same rule again, applied to the correction-feature output.
                ProjectInfo.CorrectionFeature = corrFeatOutput != null && corrFeatExists;
            }
            catch (Exception ex)
            {
                // This breaks only when a debugger is attached. The error is then logged twice,
                // once as the exception and once as a general message, and is not rethrown, so the
                // awaiting caller sees a normal completion.
                if (Debugger.IsAttached)
                    Debugger.Break();
                Drone2MapLogger.Error(ex, "ReportContents", nameof(InitializeProjectInfoAsync), ServiceContracts.ApplicationLoggerType.Main);                
                Drone2MapLogger.Error("Error building report contents", "ReportContents", nameof(InitializeProjectInfoAsync), ServiceContracts.ApplicationLoggerType.Main);
            }
        }
        #endregion
        /// <summary>
        /// Converts this to json.
        /// </summary>
        /// <returns></returns>
        internal string ToJson()
        {
            var retVal = string.Empty;
            try
            {
                // Each section becomes a nested dictionary or null under its key. Later sections
                // are added one by one after the numbered calibration entries.
                var jContents = new Dictionary<string, object>()
                {
                    ["Settings"] = ToJson(_settings as ObservableDynamicObject),
                    ["SummaryInfo"] = ToJson(_summaryInfo as ObservableDynamicObject),
                    ["AdjustImageStepInfo"] = ToJson(_adjustImageStepInfo as ObservableDynamicObject),
                };

                // Numbering starts at 1. For example, three calibration entries produce
                // OptimizedCameraCalibrationInfo1, OptimizedCameraCalibrationInfo2 and
                // OptimizedCameraCalibrationInfo3. An entry that is not an ObservableDynamicObject
                // becomes null through the as cast.
                var i = 1;
                foreach (var ocal in _optimizedCameraCalibrationInfo)
                    jContents.Add(string.Format("OptimizedCameraCalibrationInfo{0}", i++), ToJson(ocal as ObservableDynamicObject));

                jContents.Add("ImagePositionDeviationInfo", ToJson(_imagePositionDeviationInfo as ObservableDynamicObject));

                jContents.Add("ExteriorPositionStandardDeviation", ToJson(_exteriorPositionStandardDeviation as ObservableDynamicObject));
                jContents.Add("OverlapMapStandardDeviation", ToJson(_overlapMapStandardDeviation as ObservableDynamicObject));

                jContents.Add("ControlPointInfo", ToJson(_controlPointInfo as ObservableDynamicObject));

                jContents.Add("DensificationInfo", ToJson(_densificationInfo as ObservableDynamicObject));
                jContents.Add("ControlInfo", ToJson(_controlInfo as ObservableDynamicObject));
                jContents.Add("CheckpointInfo", ToJson(_checkpointInfo as ObservableDynamicObject));

                jContents.Add("CloserLookInfo", ToJson(_closerLookInfo as ObservableDynamicObject));

                jContents.Add("SystemInfo", ToJson(_systemInfo as ObservableDynamicObject));

                jContents.Add("CoordinateSystemInformation", ToJson(_coordinateSystemInformation as ObservableDynamicObject));

                jContents.Add("ProductSettings2D", ToJson(_productSettings2D as ObservableDynamicObject));
                jContents.Add("ProductSettings3D", ToJson(_productSettings3D as ObservableDynamicObject));

                jContents.Add("ProjectInfo", ToJson(_projectInfo as ObservableDynamicObject));

                // Indented formatting makes the output multi-line. A null section value is written
                // as JSON null under Newtonsoft's default settings.
                retVal = Newtonsoft.Json.JsonConvert.SerializeObject(jContents, Newtonsoft.Json.Formatting.Indented).ToString();

                return retVal;
            }
            catch (Exception ex)
            {
                // Any failure while building or serializing is logged, and the method then falls
                // through to return an empty string, so callers must treat an empty result as
                // failure.
                if (Debugger.IsAttached)
                    Debugger.Break();
                Drone2MapLogger.Error(ex, "ReportContents", nameof(ToJson), ServiceContracts.ApplicationLoggerType.Main);
            }

            return string.Empty;
        }

        
        /// <summary>
        /// Converts a DynamicObject to json.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>DynamicObject as a json object</returns>
        private IDictionary<string, object> ToJson(ObservableDynamicObject obj)
        {
            // Returns null for a null argument instead of throwing; ToJson passes null here
            // whenever a field's as cast fails.
            return obj?.ToJSON();
        }

        /// <summary>
        /// These string properties are set and read outside this method set, and ToJson does not
        /// include any of them in its output.
        /// </summary>
        public string MatchesImageHTML { get; set; }
        public string MatchesLegendImageHTML { get; set; }

        public string PositionsImageHTML { get; set; }

        public string OverlapMapImageHTML { get; set; }
        public string OverlapMapLegendImageHTML { get; set; }

        /// <summary>
        /// Like the HTML properties above, this SVG string is kept apart from the JSON sections.
        /// </summary>
        public string TiePointErrorSVG { get; set; }
    }
}
