/*
 * Static helpers used by the chart panes for raster and trajectory layers: they serialize a CIM
 * chart to JSON, inspect chart series and axis zoom, read table, multidimensional, time and
 * colorizer settings from raster layer definitions, and decide which profile chart the selected
 * map member supports. Reads of layer definitions and data connections run inside QueuedTask.Run,
 * and their results come back as tasks. The CanDo checks all parse the layer's multidimensional
 * info JSON the same way, as a "variables" array whose entries carry a "dimensions" array of
 * objects with a "name". GetSymbol and SetRangesAsync act on the active chart pane state reached
 * through ChartsModule.
 */
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using static ArcGIS.Desktop.Charts.ChartUtils;

namespace ArcGIS.Desktop.Charts
{
    static internal partial class ChartUtils
    {
        /// <summary>
        /// Serializes the chart compactly with System.Text.Json, with TimexJsonConverter registered
        /// for the types it handles. The body contains no await, so the string is produced
        /// synchronously and handed back as a completed task.
        /// </summary>
        public static async Task<string> ToJSON(this CIMChart chart)
        {
            // A 16384-byte buffer and no indentation; the converter list is filled through the
            // collection initializer on the options object.
            var options = new JsonSerializerOptions() { WriteIndented = false, DefaultBufferSize = 16384, Converters = { new TimexJsonConverter() } };
            return System.Text.Json.JsonSerializer.Serialize(chart, options);
        }

        /// <summary>
        /// A null chart, null series array or null locations array all end as false, because each
        /// lifted result is compared with == true.
        /// </summary>
        public static bool HasCustomAOIs(this CIMChart chart)
        {
            return chart?.Series?.Any(s => s.Locations?.Any(l => l.Enabled && l.Geometry != null) == true) == true;
        }
        /// <summary>
        /// Resets the zoom window of the first two axes to start 0 and end 1. Returns true without
        /// changes when the axis array is null or empty, and false when any exception is thrown,
        /// including a null cimChart.
        /// </summary>
        public static bool ResetNavigation(CIMChart cimChart)
        {
            try
            {
                if (cimChart.Axes == null)
                    return true;
                if (cimChart.Axes.Length == 0)
                    return true;
                // An axis array of length one throws on index 1 after axis 0 has already had its
                // start set to 0; the catch below then returns false with that partial change
                // kept.
                cimChart.Axes[0].ZoomStartPosition = 0;
                cimChart.Axes[1].ZoomStartPosition = 0;
                cimChart.Axes[0].ZoomEndPosition = 1;
                cimChart.Axes[1].ZoomEndPosition = 1;
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three profile tests below share one rule: exactly one series, with MultiSeries set,
        /// whose runtime type is the named profile series type. Null chart or null series gives
        /// false.
        /// </summary>
        public static bool IsDimensionalProfile(CIMChart cimChart)
        {
            return cimChart?.Series?.Length == 1 && cimChart.Series[0].MultiSeries && cimChart.Series[0] is CIMChartDimensionalProfileSeries;
        }
        public static bool IsSurfaceProfile(CIMChart cimChart)
        {
            return cimChart?.Series?.Length == 1 && cimChart.Series[0].MultiSeries && cimChart.Series[0] is CIMChartSurfaceProfileSeries;
        }
        public static bool IsTrajectoryProfile(CIMChart cimChart)
        {
            return cimChart?.Series?.Length == 1 && cimChart.Series[0].MultiSeries && cimChart.Series[0] is CIMChartTrajectoryProfileSeries;
        }

        /// <summary>
        /// True when either a pixel table or a raster attribute table is reported; the pixel-table
        /// check runs first and short-circuits.
        /// </summary>
        public static bool HasTable(this BasicRasterLayer layer)
        {
            return HasPixelTable(layer) || HasRAT(layer);
        }
        public static bool HasPixelTable(this BasicRasterLayer layer)
        {
            // The direct cast throws InvalidCastException for a layer that does not implement the
            // internal raster layer interface; only null is screened out.
            return layer is not null && ((ArcGIS.Desktop.Internal.Mapping.IInternalBasicRasterLayer)layer).HasPixelTable;
        }
        public static bool HasRAT(this BasicRasterLayer layer)
        {
            // Image service layers give false even when the internal table flag would report a
            // table; null gives false before the cast is reached.
            return layer is not ImageServiceLayer && layer is not null && ((ArcGIS.Desktop.Internal.Mapping.IInternalLayer)layer).HasTable;
        }

        public static bool IsMultiDimensional(IInternalRasterLayer rasterLayer)
        {
            return rasterLayer is not null && rasterLayer.IsMultidimensional;
        }

        /// <summary>
        /// Chooses the field source by HasRAT: attribute-table field descriptions when true,
        /// pixel-table field infos otherwise. A null array from either source returns null, any
        /// exception returns an empty list, and only the attribute-table path goes on to refresh
        /// aliases from the raster's attribute table.
        /// </summary>
        public static async Task<List<FieldDescription>> GetFieldDescriptionsAsync(this BasicRasterLayer layer)
        {
            List<FieldDescription> fields;
            bool useRAT;
            try
            {
                useRAT = HasRAT(layer);
                FieldDescription[] infos =
                useRAT
                 ? await ((ArcGIS.Desktop.Internal.Mapping.IInternalMapMember)layer).GetFieldDescriptions()
                 : await ((ArcGIS.Desktop.Internal.Mapping.IInternalBasicRasterLayer)layer).GetPixelTableFieldInfosAsync();
                if (infos is null)
                    return null;
                fields = new List<FieldDescription>(infos);
            }
            catch
            {
                // Clearing useRAT skips the alias pass, so a failure yields an empty list rather
                // than null.
                useRAT = false;
                fields = new List<FieldDescription>();
            }

            if (useRAT)
            {
                // Each queued lookup turns any exception into null. When the raster is null,
                // GetAttributeTable throws inside the second try and the table also comes back
                // null.
                Raster raster = await QueuedTask.Run(() =>
                {
                    try
                    {
                        return layer.GetRaster();
                    }
                    catch { return null; }
                });
                // The "as IDisposable" pattern leaves null for a non-disposable object, and using
                // on null does nothing; both objects are disposed when the method returns, after
                // UpdateAliasFromDataset has finished with the table.
                using var disposable = raster as IDisposable;

                Table rasterTable = await QueuedTask.Run(() =>
                {
                    try
                    {
                        return raster.GetAttributeTable();
                    }
                    catch { return null; }
                });
                using var disposable0 = rasterTable as IDisposable;

                // The list returned by UpdateAliasFromDataset replaces the field list that is
                // returned.
                fields = await UpdateAliasFromDataset(fields, rasterTable);

            }
            return fields;
        }



        /// <summary>
        /// A layer that is not an internal raster layer gets a completed task with a null result
        /// instead of an exception.
        /// </summary>
        public static Task<FieldDescription[]> GetMultidimensionalRasterFieldInfosAsync(ArcGIS.Desktop.Internal.Mapping.IInternalMapMember layer)
        {
            var infosProvider = layer as ArcGIS.Desktop.Internal.Mapping.IInternalBasicRasterLayer;
            if (infosProvider is not null)
                return infosProvider.GetMultidimensionalRasterFieldInfosAsync();
            return Task.FromResult<FieldDescription[]>(null);
        }

        /// <summary>
        /// Reads ActiveSlice from the raster layer definition on the queued worker; a null layer or
        /// a definition that is not a CIMRasterLayer yields null.
        /// </summary>
        public static Task<CIMRasterMultidimensionalDisplayDefinition> GetMdimDisplayDefAsync(BasicRasterLayer rasterLayer)
        {
            return QueuedTask.Run(() =>
            {
                if (rasterLayer is null)
                    return null;
#pragma warning disable CA1416
                var rasterLayerDef = rasterLayer.GetDefinition() as CIMRasterLayer;
#pragma warning restore CA1416
                if (rasterLayerDef is null)
                    return null;
                return rasterLayerDef.ActiveSlice;
            });
        }

        /// <summary>
        /// Same pattern as GetMdimDisplayDefAsync, returning the MultidimensionalExtent of the
        /// CIMRasterLayer definition.
        /// </summary>
        public static Task<CIMRasterMultidimensionalExtentDefinition> GetMdimExtentAsync(BasicRasterLayer rasterLayer)
        {
            return QueuedTask.Run(() =>
            {
                if (rasterLayer is null)
                    return null;
#pragma warning disable CA1416
                var rasterLayerDef = rasterLayer.GetDefinition() as CIMRasterLayer;
#pragma warning restore CA1416
                if (rasterLayerDef is null)
                    return null;
                return rasterLayerDef.MultidimensionalExtent;
            });
        }
        /// <summary>
        /// Returns the TimeDefinition of a raster layer definition or null for other definitions;
        /// the layer itself is not null-checked here, so a null layer makes the returned task
        /// fault.
        /// </summary>
        public static Task<CIMTimeDataDefinition> GetTimeDefinitionAsync(Layer layer)
        {
            return QueuedTask.Run(() =>
            {
#pragma warning disable CA1416
                var layerDef = layer.GetDefinition() as CIMRasterLayer;
#pragma warning restore CA1416
                if (layerDef is null)
                    return null;
                return layerDef.TimeDefinition;
            });
        }

        /// <summary>
        /// Returns the TimeDimensionFields of a raster layer definition, null for any other
        /// definition type.
        /// </summary>
        public static Task<CIMTimeDimensionDefinition> GetTimeDimensionDefinitionAsync(Layer layer)
        {
            return QueuedTask.Run(() =>
            {
#pragma warning disable CA1416
                var layerDef = layer.GetDefinition() as CIMRasterLayer;
#pragma warning restore CA1416
                if (layerDef is null)
                    return null;
                return layerDef.TimeDimensionFields;
            });
        }

        /// <summary>
        /// Assigns the range definitions, time definition and time dimension fields onto the
        /// CIMRasterLayer object returned by GetDefinition; a definition of any other type is left
        /// untouched and the task completes normally.
        /// </summary>
        public static Task EnableRangesAsync(Layer layer, CIMRangeDefinition[] rangeDefinitions, CIMTimeDataDefinition timeDefinition, CIMTimeDimensionDefinition timeDimensionDefinition)
        {
            return QueuedTask.Run(() => {
#pragma warning disable CA1416
                var layerDef = layer.GetDefinition() as CIMRasterLayer;
#pragma warning restore CA1416
                if (layerDef is null)
                    return;
                layerDef.RangeDefinitions = rangeDefinitions;
                layerDef.TimeDefinition = timeDefinition;
                layerDef.TimeDimensionFields = timeDimensionDefinition;
            });
        }
        /// <summary>
        /// Applies the range and time to the active chart pane's map view; with no active pane or
        /// no map view the task completes without doing anything.
        /// </summary>
        public static Task SetRangesAsync(RangeExtent currentRange, TimeRange currentTime)
        {
            return QueuedTask.Run(() => {
                if (ChartsModule.ActiveChartPaneVM?.MapView != null)
                {
                    ChartsModule.ActiveChartPaneVM.MapView.Range = currentRange;
                    ChartsModule.ActiveChartPaneVM.MapView.Time = currentTime;
                }
            });
        }

        /// <summary>
        /// Finds the time dimension name for a map member. A non-NetCDF connection returns
        /// "StdTime", a null connection returns an empty string, and a NetCDF connection with no
        /// variable returns an empty string.
        /// </summary>
        public static async Task<string> GetTimeDimension(MapMember mapMember)
        {
            var connection = await QueuedTask.Run(() => { return mapMember.GetDataConnection(); });
            if (connection != null)
            {
                var ncdfLayer = connection as CIMNetCDFRasterDataConnection;
                string var = string.Empty;
                if (ncdfLayer != null)
                {
                    var = ncdfLayer.Variable;
                    if (string.IsNullOrEmpty(var))
                        return string.Empty;

                    var pathWorkSpace = await ChartsModule.MappingInternal.QueryWorkspaceFromDataConnectionAsync(connection);

                    // The untyped result is cast to Task<object[]> and each dimension is compared
                    // through ToString. Contains is case-sensitive: for dimensions "lat", "lon",
                    // "time" the result is "time", while "Time" alone matches nothing and falls
                    // through to the empty string.
                    var dims = await ((Task<object[]>)ChartsModule.MappingInternal.GetDimensionsForVariableAsync(pathWorkSpace, var, false, null));
                    if (dims != null && dims.Length > 0)
                    {
                        foreach (var item in dims)
                        {
                            var local = item.ToString();
                            if (local.Contains("time"))
                                return local;
                        }
                    }
                }
                else
                    return "StdTime";

            }
            return string.Empty;
        }

        public static bool IsSpectralProfileChart(CIMChart chart)
        {
            // Only the first series is tested; a null chart, null series or empty series gives
            // false.
            return chart?.Series?.FirstOrDefault() is CIMChartSpectralProfileSeries;
        }

        /// <summary>
        /// Builds a fresh default symbol of the same concrete type as the input, colored with the
        /// given color or the input symbol's own color. The type test uses exact GetType equality,
        /// so only point, line and polygon symbols of exactly those types are copied. A size of -1
        /// means "not given": the size then comes from the active chart's layer colorizer.
        /// </summary>
        internal static Task<CIMSymbolReference> GetSymbol(CIMSymbol symbol, CIMColor color = null, double size = -1)
        {
            return QueuedTask.Run(async () =>
            {
                if (symbol is null)
                    return null;
                if (color == null)
                    color = ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.GetColor(symbol);

                CIMSymbol symbolCopy = null;
                if (symbol.GetType() == typeof(CIMPointSymbol))
                    symbolCopy = ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.DefaultPointSymbol(color);
                if (symbol.GetType() == typeof(CIMLineSymbol))
                    symbolCopy = ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.DefaultLineSymbol(color);
                if (symbol.GetType() == typeof(CIMPolygonSymbol))
                    symbolCopy = ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.DefaultPolygonSymbol(color);

                if (size != -1)
                    ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.ApplySymbolSize(symbolCopy, size);
                else
                {
                    // Without an active chart, or when no cached view model matches the chart's
                    // layer URI and name, the whole call returns null.
                    var chart = GetActiveChart();
                    if (chart == null)
                        return null;
                    var layerURI = chart.LayerURI;
                    var memberName = chart.ChartName;
                    if (ChartsModule.GetModule().FindCachedChartVM(layerURI, memberName) is not ChartViewModelBase chartVM)
                        return null;

                    // SelectedMapMember is cast with "as Layer", so a member that is not a Layer
                    // reaches GetColorizerAsync as null. A unique value colorizer gets size 20;
                    // every other colorizer, or null, gets size 0.
                    if (await GetColorizerAsync(chartVM.SelectedMapMember as Layer) is CIMRasterUniqueValueColorizer)
                        ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.ApplySymbolSize(symbolCopy, 20);
                    else
                        ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.ApplySymbolSize(symbolCopy, 0);
                }
                return symbolCopy.MakeSymbolReference();
            });
        }

        /// <summary>
        /// Returns the raster colorizer of the layer's definition, or null when the definition is
        /// not a CIMRasterLayer.
        /// </summary>
        public static Task<CIMRasterColorizer> GetColorizerAsync(Layer layer)
        {
            return QueuedTask.Run(() =>
            {
#pragma warning disable CA1416
                var layerDef = layer.GetDefinition() as CIMRasterLayer;
#pragma warning restore CA1416
                if (layerDef is null)
                    return null;
                return layerDef.Colorizer;
            });
        }

        /// <summary>
        /// Only simple, unique value, class breaks and proportional renderers are examined; any
        /// other renderer or null gives false. Returns true at the first CIMColorVisualVariable
        /// found.
        /// </summary>
        public static bool HasVisualVariable_Color(CIMRenderer cimRenderer)
        {
            CIMVisualVariable[] visualVariables = null;
            if (cimRenderer is CIMSimpleRenderer simpleRenderer)
                visualVariables = simpleRenderer.VisualVariables;
            else if (cimRenderer is CIMUniqueValueRenderer uniqueValueRenderer)
                visualVariables = uniqueValueRenderer.VisualVariables;
            else if (cimRenderer is CIMClassBreaksRenderer classBreaksRenderer)
                visualVariables = classBreaksRenderer.VisualVariables;
            else if (cimRenderer is CIMProportionalRenderer proportionalRenderer)
                visualVariables = proportionalRenderer.VisualVariables;

            if (visualVariables == null)
                return false;

            foreach (var visualVariable in visualVariables)
            {
                if (visualVariable is CIMColorVisualVariable)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the feature table's TimeFields from a basic feature layer definition; any other
        /// definition, or one without a feature table, gives null.
        /// </summary>
        internal static Task<CIMTimeTableDefinition> GetTimeFields(Layer layer)
        {
            return QueuedTask.Run<CIMTimeTableDefinition>(() =>
            {
#pragma warning disable CA1416
                var layerDef = layer.GetDefinition() as ICIMBasicFeatureLayer;
#pragma warning restore CA1416
                if (layerDef is null)
                    return null;
                var table = layerDef.FeatureTable;
                if (table is null)
                    return null;
                return table.TimeFields;
            });
        }

        /// <summary>
        /// Marks every series entry in the chart metadata for refresh and pushes the updated CIM
        /// back. The metadata must deserialize as an object of arrays of objects, e.g.
        /// {"series":[{"id":1}]} becomes {"series":[{"id":1,"Refresh":true}]}. Empty metadata, a
        /// JSON null, or no "series" key leaves the chart unchanged.
        /// </summary>
        internal static Task ResetMetadata(ArcGIS.Desktop.Charts.Chart chart)
        {
            return QueuedTask.Run(async () =>
            {
                if (chart == null)
                    return;
                var cimChart = await chart.getCIMChartAsync();
                if (string.IsNullOrEmpty(cimChart.MetaData))
                    return;
                // Values typed as object deserialize to JsonElement and are written back unchanged
                // on reserialization; metadata of any other shape throws JsonException, which
                // faults the returned task.
                var metadataDictionary = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(cimChart.MetaData);
                if (metadataDictionary == null)
                    return;
                if (!metadataDictionary.TryGetValue("series", out List<Dictionary<string, object>> listSeries))
                    return;
                listSeries.ForEach((it) => { it["Refresh"] = true; });
                metadataDictionary["series"] = listSeries;
                cimChart.MetaData = System.Text.Json.JsonSerializer.Serialize(metadataDictionary);
                // The three awaited calls run in order: setUpdateCimOnlyChanged(false), then
                // updateCIMChart, then CommitAsync.
                await chart.setUpdateCimOnlyChanged(false);
                await chart.updateCIMChart(cimChart, false);
                await chart.CommitAsync();

            });
        }

        /// <summary>
        /// Returns false unless the selected member is an internal raster layer. A raster that is
        /// not multidimensional returns true; a multidimensional one returns true only when some
        /// dimension name contains "StdTime". Missing keys, unparsable arrays or any exception give
        /// false.
        /// </summary>
        internal static bool CanDoTemporalProfile()
        {
            try
            {
                if (GetSelectedMapMember() is not ArcGIS.Desktop.Internal.Mapping.IInternalBasicRasterLayer rasterlayer)
                    return false;
                if (rasterlayer.IsMultidimensional)
                {
                    // Expected shape, for example
                    // {"variables":[{"name":"temp","dimensions":[{"name":"StdTime"},{"name":"StdZ"}]}]}.
                    // Array values come back as JsonElement, whose ToString returns the raw JSON
                    // text that is parsed again below. If the info is the JSON literal null, this
                    // block is skipped and the method returns true.
                    var mdimInfo = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, object>>(rasterlayer.MultidimensionalInfo);
                    if (mdimInfo is not null)
                    {
                        if (!mdimInfo.TryGetValue("variables", out object value))
                            return false;
                        // A variable without a "dimensions" key is skipped, but one whose
                        // dimensions fail to parse ends the whole check with false.
                        if (System.Text.Json.JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(value.ToString()) is not IEnumerable<Dictionary<string, object>> variablesList)
                            return false;
                        foreach (var dict in variablesList)
                        {
                            if (dict.TryGetValue("dimensions", out object dimValue))
                            {
                                if (System.Text.Json.JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(dimValue.ToString()) is not IEnumerable<Dictionary<string, object>> dimsList)
                                    return false;
                                foreach (var dim in dimsList)
                                {
                                    if (dim.TryGetValue("name", out object dimNameValue))
                                    {
                                        var localDimName = dimNameValue.ToString();
                                        if (localDimName.Contains("StdTime"))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }

                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when some dimension name is not exactly "StdTime" under the culture-sensitive
        /// CompareTo. With dimensions StdTime and StdZ, StdZ gives true; with StdTime alone the
        /// result is false. Unlike the temporal check, a raster that is not multidimensional gives
        /// false.
        /// </summary>
        internal static bool CanDoDimensionProfile()
        {
            try
            {
                if (GetSelectedMapMember() is not ArcGIS.Desktop.Internal.Mapping.IInternalBasicRasterLayer rasterlayer)
                    return false;
                if (rasterlayer.IsMultidimensional)
                {
                    var mdimInfo = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, object>>(rasterlayer.MultidimensionalInfo);
                    if (mdimInfo is not null)
                    {
                        if (!mdimInfo.TryGetValue("variables", out object value))
                            return false;
                        if (System.Text.Json.JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(value.ToString()) is not IEnumerable<Dictionary<string, object>> variablesList)
                            return false;
                        foreach (var dict in variablesList)
                        {
                            if (dict.TryGetValue("dimensions", out object dimValue))
                            {
                                if (System.Text.Json.JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(dimValue.ToString()) is not IEnumerable<Dictionary<string, object>> dimsList)
                                    return false;
                                foreach (var dim in dimsList)
                                {
                                    if (dim.TryGetValue("name", out object dimNameValue))
                                    {
                                        var localDimName = dimNameValue.ToString();
                                        if (localDimName.CompareTo("StdTime") != 0)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }

                        return false;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A raster that is not multidimensional gives true; a multidimensional one follows the
        /// same parsing and failure rules as the checks above.
        /// </summary>
        internal static bool CanDoSurfaceProfile()
        {
            try
            {
                if (GetSelectedMapMember() is not ArcGIS.Desktop.Internal.Mapping.IInternalBasicRasterLayer rasterlayer)
                    return false;
                if (rasterlayer.IsMultidimensional)
                {
                    var mdimInfo = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, object>>(rasterlayer.MultidimensionalInfo);
                    if (mdimInfo is not null)
                    {
                        if (!mdimInfo.TryGetValue("variables", out object value))
                            return false;
                        if (System.Text.Json.JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(value.ToString()) is not IEnumerable<Dictionary<string, object>> variablesList)
                            return false;
                        bool hasZ = false;
                        bool hasT = false;
                        foreach (var dict in variablesList)
                        {
                            if (dict.TryGetValue("dimensions", out object dimValue))
                            {
                                if (System.Text.Json.JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(dimValue.ToString()) is not IEnumerable<Dictionary<string, object>> dimsList)
                                    return false;
                                foreach (var dim in dimsList)
                                {
                                    if (dim.TryGetValue("name", out object dimNameValue))
                                    {
                                        var localDimName = dimNameValue.ToString();
                                        // A single name cannot equal both "StdZ" and "StdTime", so
                                        // the first dimension carrying a name sets at least one
                                        // flag and returns true. False comes only from having no
                                        // named dimension, a missing variables key or a parse
                                        // failure.
                                        if (localDimName.CompareTo("StdZ") != 0)
                                            hasZ = true;
                                        if (localDimName.CompareTo("StdTime") != 0)
                                            hasT = true;
                                        if (hasZ || hasT)
                                            return true;
                                    }
                                }
                            }
                        }
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the selected map member is a FeatureTrajectorySubLayer; any exception
        /// from the lookup gives false.
        /// </summary>
        internal static bool CanDoTrajectoryProfile()
        {
            try
            {
                if (GetSelectedMapMember() is not ArcGIS.Desktop.Mapping.FeatureTrajectorySubLayer)
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Converts an interval to seconds by unit code: 1 multiplies by 60, 2 by 3600, 3 by 86400,
        /// 4 by 604800, 5 by 365/12 of 86400, 6 by 365 times 86400; 0 and any other code return
        /// intervalSize unchanged. For example, intervalSize 2 with code 3 gives 172800.
        /// </summary>
        internal static double GetTimeInSeconds(int intervalSize, int intervalUnits)
        {
            double time = intervalSize;
            switch (intervalUnits)
            {
                case 1:
                    time *= 60;
                    break;
                case 2:
                    time *= 60; time *= 60;
                    break;
                case 3:
                    time *= 24; time *= 60; time *= 60;
                    break;
                case 4:
                    time *= 7; time *= 24; time *= 60; time *= 60;
                    break;
                case 5:
                    // time is a double, so the division is not truncated: 1 gives 30.4166... days,
                    // which is 2628000 seconds, and 3 gives 91.25 days, which is 7884000 seconds.
                    time = time / 12 * 365; time *= 24; time *= 60; time *= 60;
                    break;
                case 6:
                    // Uses 365-day years: an intervalSize of 1 gives 31536000 seconds.
                    time *= 365; time *= 24; time *= 60; time *= 60;
                    break;
                default:
                    break;
            }
            return time;
        }
    }
}
