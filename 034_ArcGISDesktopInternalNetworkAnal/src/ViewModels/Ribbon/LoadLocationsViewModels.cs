/*
 * Ribbon buttons that open network analysis geoprocessing tool dialogs, prefilled for the first
 * network analysis layer in the current analysis context, plus a button that opens a location
 * settings property page. ImportLocationsButton reads a sublayer type from the end of its ID and
 * finds that sublayer in the layer. For waste collection stops it also passes the routes sublayer
 * as the source, with a field map text built from the single renewal's name and a default service
 * time, then opens na.AddLocations. AddLocationsButton reads a tool name from the end of its ID
 * and opens na.<ToolName> with only the layer. Both return early in test mode or when there is no
 * layer, and neither waits for the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Mapping.NA;
using NAClassType = ArcGIS.Desktop.Internal.Mapping.NAClassType;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// Opens the location settings property page by its fixed page ID.
    /// </summary>
    internal sealed class LayerNDSLocationSettingsPageLauncherButton : PropertyPageLauncherButtonBase
    {
        protected override void ShowPropertyPage()
        {
            ShowPropertyPage("esri_mapping_naLayerLocationSettingsPropertyPage");
        }
    }

    #region Import locations from local data
    internal sealed class ImportLocationsButton : Button
    {
        /// <summary>
        /// An ID such as the prefix followed by VRP_Stops parses to that enum member; if the prefix
        /// is missing or the suffix is no enum name, the type stays at its default value.
        /// </summary>
        public ImportLocationsButton()
        {
            NAClassType sublayerType = default;
            string prefix = string.Concat("esri_networkanalysis_transportation_InputData_", "Import_");
            if (ID.StartsWith(prefix) && Enum.TryParse(ID.Substring(prefix.Length), out NAClassType elementType))
                sublayerType = elementType;

            SubDataLayerType = sublayerType;
        }

        public NAClassType SubDataLayerType { get; }

        /// <summary>
        /// The button is a no-op in test mode, when the context has no network analysis layer, or
        /// when that layer lacks the target sublayer; otherwise it builds the tool parameters and
        /// shows the dialog.
        /// </summary>
        protected override async void OnClick()
        {
            if (FrameworkApplication.TestMode)
                return;

            //Query current sub layer contexts.
            NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out Project project, out Map currentMap, out IEnumerable<NALayerIdentifier> currentNALayerIds,
                out NASolveType currentSolverSolveType, out var connectionData);
            // Only the first layer from the current context is used, even when several are
            // selected.
            var firstAvailableNALayer = AnalysisContext.TransformToLayers(currentMap, currentNALayerIds).FirstOrDefault();
            if (firstAvailableNALayer is not NetworkAnalystLayer naLayer)
                return;

            IInternalNetworkAnalystLayer internalNALayer = naLayer;
            MapMember destinationMapMember = internalNALayer.FindSubDataLayer(SubDataLayerType);
            if (destinationMapMember == null)
                return;

            MapMember sourceMapMember = null;
            // "#" is the geoprocessing placeholder that leaves a parameter at its default.
            string fieldMapParmValueText = defaultParamValueIndicator;

            // Only waste collection stops get a source sublayer: the routes sublayer, so stops can
            // be loaded from route lines.
            NAClassType? sourceSubLayerType = null;
            //If we are loading stops, and if the layer supports line-based inputs, try querying fields
            if (naLayer.SolveType == NASolveType.WasteCollection && SubDataLayerType == NAClassType.VRP_Stops)
            {
                sourceSubLayerType = NAClassType.VRP_Routes;
            }
            if (sourceSubLayerType != null)
                sourceMapMember = internalNALayer.FindSubDataLayer(sourceSubLayerType.Value);

            // The field map is queried only when the routes sublayer was actually found; otherwise
            // the tool gets just the layer and target.
            if (sourceMapMember != null && naLayer.SolveType == NASolveType.WasteCollection &&
                sourceSubLayerType == NAClassType.VRP_Routes)
            {
                //Query the FieldMap parameter value for RouteRenewals
                fieldMapParmValueText = await QueryRouteRenewalsFieldMapParamValueTextAsync(internalNALayer);
            }

            #region Create the parameter value array and execute.
            // Geoprocessing values are positional, so the source layer and field map text go third
            // and fourth, after the layer and the target sublayer name.
            var parameterValue = sourceMapMember == null
                ? Geoprocessing.MakeValueArray(naLayer, destinationMapMember.Name)
                : Geoprocessing.MakeValueArray(naLayer, destinationMapMember.Name, sourceMapMember, fieldMapParmValueText);
            string toolPath = "na.AddLocations";
            var toolExecuteFlags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems;
            var toolDialogFlags = GPToolDialogFlags.ShowDialog | GPToolDialogFlags.SetActiveInModelView;
            //The caller is the UI, no need to await
            Internal.Models.Utilities.Util.NonAwaitCall(() => Geoprocessing.OpenToolDialogAsync(toolPath, parameterValue, null, null, toolExecuteFlags, toolDialogFlags));
            #endregion
        }

        /// <summary>
        /// One field map entry: a target key, plus a source field name or a default value text,
        /// where either may be empty.
        /// </summary>
        private record struct FieldMapParamItem(string key, string fieldName, string defaultValueText);

        /// <summary>
        /// Wraps a value in single quotes only if it contains whitespace, so "Route 1" becomes
        /// "'Route 1'" and stays one token in a space-separated fragment; null or empty input comes
        /// back unchanged.
        /// </summary>
        private static string quote(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            if (value.Any(char.IsWhiteSpace))
                return $"'{value}'";
        
            return value;
        }

        /// <summary>
        /// Multiplies by 60 for seconds, divides by 60 for hours and by 1440 for days; minutes and
        /// any other unit keep the value. For example, 20 minutes gives 1200 seconds or about 0.333
        /// hours.
        /// </summary>
        private static double convertMinutesToTimeUnits(double minutes, esriNetworkAttributeUnits outTimeUnits)
        {
            var convertFactor = outTimeUnits switch
            {
                esriNetworkAttributeUnits.esriNAUSeconds => 60.0,
                esriNetworkAttributeUnits.esriNAUDays => 1.0 / (24.0 * 60),
                esriNetworkAttributeUnits.esriNAUHours => 1.0 / 60,
                _ => 1.0
            };
            return minutes = minutes * convertFactor;
        }
        /// <summary>
        /// Builds a semicolon-separated list of "key field default" fragments for the
        /// routes-to-stops load, filling unmapped parts with "#".
        /// </summary>
        private static async Task<string> QueryRouteRenewalsFieldMapParamValueTextAsync(IInternalNetworkAnalystLayer internalNALayer)
        {
            //Get the default name from the first element of the sublayer named 'FacilityType'
            var defaultNameSubLayer = internalNALayer.FindSubDataLayer(NAClassType.VRP_Renewals) as FeatureLayer;

            // GetTable and Search run inside QueuedTask.Run as the Pro SDK requires; the lambda
            // returns a completed task, so the await yields the name string.
            string defaultName = await QueuedTask.Run(() =>
            {
                string result = null;
                using (var table = defaultNameSubLayer.GetTable())
                {
                    // Only the two needed fields are fetched, ordered by ObjectID, so the first
                    // row read is the lowest ObjectID.
                    var queryFilter = new QueryFilter { SubFields = "ObjectID, Name", PostfixClause = "ORDER BY ObjectID" };
                    using (var rowCursor = table.Search(queryFilter, false))
                    {
                        if (rowCursor.MoveNext())
                        {
                            using var firstRow = rowCursor.Current;
                            result = Convert.ToString(firstRow["Name"]);
                            // An empty name counts as no name, so RenewalName is later left out.
                            if (string.IsNullOrEmpty(result))
                                result = null;
                        }

                        // A second row means more than one renewal, so there is no single default
                        // and the name is dropped.
                        if (result != null && rowCursor.MoveNext())
                        {
                            //There are multiple entries (rows). which is unexpected!
                            result = null;
                        }
                    }
                    return Task.FromResult(result);
                }
            });

            //Get the default service time from the context for this field
            var timeUnits = AnalysisContext.Current?.NAWasteCollectionProperties.TimeUnits ?? esriNetworkAttributeUnits.esriNAUMinutes;
            // 20 minutes is the default service time, converted to the layer's time units.
            var defaultServiceTime = convertMinutesToTimeUnits(20, timeUnits);
            var defaultServiceTimeText = defaultServiceTime.ToString();

            // RouteName maps from the routes' Name field; RenewalName and ServiceTime carry
            // default values only.
            var paramItems = new[]
                {  new FieldMapParamItem("RouteName", fieldName: "Name",defaultValueText: null),
                   new FieldMapParamItem("RenewalName", fieldName: null,defaultValueText: defaultName),
                   new FieldMapParamItem("ServiceTime", fieldName: null,defaultValueText: defaultServiceTimeText),
                };

            List<string> serviceLists = [];
            foreach (var (key, fieldName, defaultValueText) in paramItems)
            {
                var fieldNameIsEmpty = string.IsNullOrEmpty(fieldName);
                var defaultValueTextIsEmpty = string.IsNullOrEmpty(defaultValueText);
                // An entry with neither a field nor a default is left out, e.g. RenewalName when
                // no single renewal name was found.
                if (fieldNameIsEmpty && defaultValueTextIsEmpty)
                    continue;
                //Add a field map fragment such as 'RouteName Name #' or 'ServiceTime # 20'
                string[] sss = [key, fieldNameIsEmpty ? defaultParamValueIndicator : quote(fieldName), defaultValueTextIsEmpty ? defaultParamValueIndicator : quote(defaultValueText)];
                var fragment = string.Join(" ", sss);
                serviceLists.Add(fragment);
            }
            var fieldMapParamValueText = defaultParamValueIndicator;
            // With the items above, RouteName always has a field, so the list is never empty here
            // and the "#" fallback is not reached.
            if (serviceLists.Count > 0)
                fieldMapParamValueText = string.Join(";", serviceLists);//e.g. 'RouteName Name #;RenewalName # DEFAULT_1;ServiceTime # 20'
            return fieldMapParamValueText;
        }

        private static string defaultParamValueIndicator = "#";
    }
    #endregion

    #region Import locations from a service

    internal sealed class AddLocationsButton : Button
    {
        /// <summary>
        /// The tool name is the part of the ID after the prefix; if the prefix is missing it stays
        /// empty.
        /// </summary>
        public AddLocationsButton()
        {
            string toolName = string.Empty;
            if (ID.StartsWith("esri_networkanalysis_transportation_InputData_"))
                toolName = ID.Substring("esri_networkanalysis_transportation_InputData_".Length);

            ToolName = toolName;
        }

        public string ToolName { get; }

        /// <summary>
        /// The dialog gets only the layer as input; in test mode or with no network analysis layer,
        /// nothing happens.
        /// </summary>
        protected override void OnClick()
        {
            if (FrameworkApplication.TestMode)
                return;

            //Query current sub layer contexts.
            NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out Project project, out Map currentMap, out IEnumerable<NALayerIdentifier> currentNALayerIds,
                out NASolveType currentSolverSolveType, out var connectionData);
            var firstAvailableNALayer = AnalysisContext.TransformToLayers(currentMap, currentNALayerIds).FirstOrDefault();
            if (firstAvailableNALayer is not NetworkAnalystLayer naLayer)
                return;

            // The tool path is the network analysis toolbox alias followed by the name taken from
            // the button ID.
            string toolPath = $"na.{ToolName}";
            var parameterValue = Geoprocessing.MakeValueArray(naLayer);
            var toolExecuteFlags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems;
            var toolDialogFlags = GPToolDialogFlags.ShowDialog | GPToolDialogFlags.SetActiveInModelView;
            //The caller is the UI, no need to await
            Internal.Models.Utilities.Util.NonAwaitCall(() => Geoprocessing.OpenToolDialogAsync(toolPath, parameterValue, null, null, toolExecuteFlags, toolDialogFlags));
        }
    }
    #endregion
}
