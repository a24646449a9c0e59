using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SACompareUtil
    {
        /// <summary>The comparison's panel parameters of that name (as SAModelsUtil.GetPanelParameters finds the
        /// suitability modeler's), null while the comparison dock pane has not been made.</summary>
        internal object GetPanelParameters(string panelName)
        {
            var pane = GetCompareModelPaneVM();
            if (pane == null || string.IsNullOrEmpty(panelName))
                return null;
            return pane.Panels.TryGetValue(panelName, out var panel) ? panel : null;
        }

        /// <summary>The comparison map, null without the comparison dock pane or its map.</summary>
        internal ArcGIS.Desktop.Mapping.Map GetComparisonMapView()
        {
            return GetCompareModelPaneVM()?.ComparisonMapView;
        }

        /// <summary>The comparison's compare maps panel, null while none is open.</summary>
        internal CompareMapsPanelViewModel GetCompareMapsPanelVM()
        {
            return Framework.FrameworkApplication.Panes.OfType<CompareMapsPanelViewModel>().FirstOrDefault();
        }

        /// <summary>The colors of a histogram's bins (one a bin): from the ramp of the layer's colorizer, else the
        /// suitability ramp (and the comparison statistics' ramp for a layer of no suitability type).</summary>
        internal Task<List<CIMColor>> GetColorsFromColorRamp(eSuitabilityLayerType suitType, int count, string colorizerXML)
        {
            return QueuedTask.Run(() =>
            {
                var colorizer = string.IsNullOrEmpty(colorizerXML) ? null : XmlUtil.DeserializeXMLEx<CIMRasterColorizer>(colorizerXML, false);
                var ramp = (colorizer as CIMRasterStretchColorizer)?.ColorRamp ?? (colorizer as CIMRasterClassifyColorizer)?.ColorRamp
                           ?? (suitType == eSuitabilityLayerType.Invalid ? SAMColors.Instance.Comparison_Stat_ColorRamp : SAMColors.Instance.ColorRamp);
                return ColorFactory.Instance.GenerateColorsFromColorRamp(ramp, count);
            });
        }

        /// <summary>The comparison's explore statistics panel, null while none is open.</summary>
        internal ExploreStatisticsPanelViewModel GetExploreStatisticsPaneVM()
        {
            return Framework.FrameworkApplication.Panes.OfType<ExploreStatisticsPanelViewModel>().FirstOrDefault();
        }

        /// <summary>
        /// A model's data connection (CIM XML) checked where it points; when its workspace is not there, the workspace
        /// of that name in the folder holding the model file is taken (so the file can move with its data). Gives the
        /// connection (changed or not) and whether its workspace exists; null for an empty or unreadable connection.
        /// </summary>
        internal Task<Tuple<string, bool>> ValidateDataConnectionByLocation(string folder, string connectionXml)
        {
            return Task.Run(() =>
            {
                if (string.IsNullOrEmpty(connectionXml))
                    return null;
                var dc = XmlUtil.DeserializeXMLEx<CIMDataConnection>(connectionXml) as CIMStandardDataConnection;
                if (dc == null || string.IsNullOrEmpty(dc.WorkspaceConnectionString))
                    return null;

                string wks = dc.WorkspaceConnectionString.Replace("DATABASE=", "");
                if (Directory.Exists(wks) || File.Exists(wks))
                    return new Tuple<string, bool>(connectionXml, true);
                if (string.IsNullOrEmpty(folder))
                    return new Tuple<string, bool>(connectionXml, false);

                string moved = Path.Combine(folder, Path.GetFileName(wks.TrimEnd('\\', '/')));
                if (!Directory.Exists(moved) && !File.Exists(moved))
                    return new Tuple<string, bool>(connectionXml, false);
                dc.WorkspaceConnectionString = "DATABASE=" + moved;
                return new Tuple<string, bool>(XmlUtil.SerializeCartoXObject(dc), true);
            });
        }

        /// <summary>A new comparison's entry of a .sac file: the sections SaveSAComparisonModel fills, empty.</summary>
        internal JObject GetDefaultSAComparisonPropertiesTemplate(string name, string type)
        {
            return new JObject(
                new JProperty("General", new JObject(
                    new JProperty("Name", name),
                    new JProperty(sacConstants.ComparisonType, type),
                    new JProperty("ModifyDate", DateTime.Now.ToString()),
                    new JProperty("LoadedModelsCount", 0),
                    new JProperty("NormalizeData", false),
                    new JProperty("HasSavedNormalize", false),
                    new JProperty(sacConstants.ComparisonMapViewName, string.Empty))),
                new JProperty("ComparisonModels", new JArray()),
                new JProperty("MeanInfo", new JArray()),
                new JProperty("NormalizedMeanInfo", new JArray()),
                new JProperty("PercentDifferenceInfo", new JArray()),
                new JProperty("ThresholdDefaults", new JArray()),
                new JProperty("CurrentStatistic", new JArray()),
                new JProperty("StatisticsInfo", new JArray()));
        }

        /// <summary>A name valid as a file geodatabase dataset's: letters, digits and underscores, not starting with a digit.</summary>
        internal string GetValidatedGDBName(string name)
        {
            var sb = new StringBuilder();
            foreach (char c in name ?? string.Empty)
                sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            if (sb.Length == 0 || char.IsDigit(sb[0]))
                sb.Insert(0, 'T');
            return sb.ToString();
        }

        /// <summary>Where a statistic's output is saved: in the workspace, named after the comparison, the statistic's
        /// key and its output's sub key.</summary>
        internal string GetSavedOutputPath(string comparisonName, string workspace, string statisticKey, string subKey)
        {
            string key = (statisticKey ?? string.Empty).Replace("KEY_", "");
            string sub = (subKey ?? string.Empty).Replace("SUBKEY_", "");
            string name = string.IsNullOrEmpty(sub) ? $"{comparisonName}_{key}" : $"{comparisonName}_{key}_{sub}";
            return Path.Combine(workspace, GetValidatedGDBName(name.ToLowerInvariant()));
        }

        /// <summary>The explored parameters' outputs (the explore layer's and the background layer's) take their saved
        /// connections: each parameter choice whose data path (ColorizerXML) was saved now connects to the saved data.</summary>
        internal Task UpdateExploreParametersSavedConnections(GroupedComparisonParameters.RunStatisticRow paramStats, string exploreConnect, string exploreDatapath, string backgroundConnect, string backgroundDatapath)
        {
            if (paramStats == null || !(GetPanelParameters("Grouped") is GroupedComparisonParameters gcp))
                return Task.CompletedTask;
            foreach (var choice in gcp.ParameterChoices.Values.Where(x => x != null))
            {
                if (!string.IsNullOrEmpty(exploreConnect) && choice.ColorizerXML == exploreDatapath)
                    choice.Connect = exploreConnect;
                else if (!string.IsNullOrEmpty(backgroundConnect) && choice.ColorizerXML == backgroundDatapath)
                    choice.Connect = backgroundConnect;
            }
            return Task.CompletedTask;
        }
    }
}
