/*
 * Builds the JSON series metadata for a surface profile chart from its CIM series, converts the
 * sample distance and its increment into the series' horizontal unit, exposes the automatic
 * axis-range flags and the data label toggle, and draws point graphics for selected profile
 * locations. UpdateMetadata reads the chart's existing MetaData only to learn which series ids
 * already exist, then writes a fresh list with one entry per location paired with each dimension
 * value, band or layer. Selection changes go through OnSurfaceProfileSelectionChanged, which first
 * redraws the location graphics and only then zooms to the slice for multidimensional sources. The
 * overlay graphic ids kept between calls let each selection remove the previous one's graphics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Editing;
using System.Windows.Controls;
using static ArcGIS.Desktop.Internal.Mapping.PatchConvenience.ModalHelpers;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping.Charts;
using ArcGIS.Core.Data.Raster;
using System.Windows;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using System.Drawing.Imaging;
using ArcGIS.Desktop.Framework.Utilities;
using System.Windows.Forms;
using Microsoft.Win32;
using ArcGIS.Desktop.Charts.ViewModels;
using System.Xml.XPath;
using Location = ArcGIS.Core.CIM.Location;


namespace ArcGIS.Desktop.Charts
{
    internal partial class SurfaceProfileDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Writes chart.MetaData as {"series":[...]}, one dictionary per location paired with each
        /// dimension value, band or layer, depending on the source type and the lookups for the
        /// selected map member. With refresh false, an id that was already in the old metadata gets
        /// Refresh false, so only new series are flagged; with refresh true every entry is flagged.
        /// </summary>
        private void UpdateMetadata(CIMChart chart, bool refresh)
        {
            if (chart is null)
                return;

            List<Dictionary<string, object>> seriesProperties = new List<Dictionary<string, object>>();

            // Series[0] is indexed directly, so the chart must hold at least one series; only that
            // first series is read.
            CIMChartSurfaceProfileSeries surfaceProfileSeries = chart.Series[0] as CIMChartSurfaceProfileSeries;
            // When there are no locations, or when bands, dimension values and layers are all
            // null, the method returns before the write at the end, so the old metadata stays as
            // it was.
            if (surfaceProfileSeries == null || surfaceProfileSeries.Locations == null || (surfaceProfileSeries.Bands == null && surfaceProfileSeries.DimensionValues == null && surfaceProfileSeries.Layers == null))
                return;

            List<Dictionary<string, object>> properties = new List<Dictionary<string, object>>();
            // If the old JSON has no "series" key, TryGetValue leaves properties null and every
            // new entry is later marked Refresh true.
            if (!string.IsNullOrEmpty(chart.MetaData))
            {
                Dictionary<string, List<Dictionary<string, object>>> chartProperties = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(chart.MetaData);
                if (chartProperties != null)
                    chartProperties.TryGetValue("series", out properties);
            }

            // All three lookups use the selected map member's URI; dimension or time values take
            // precedence over bands when choosing the branch.
            if (SourceTypeSelectedIndex == 0) //feature layer
            {
                string[] dimensionValues;
                _stdDimensionValues.TryGetValue(SelectedMapMember.URI, out dimensionValues);

                string[] timeValues;
                _stdTimeValues.TryGetValue(SelectedMapMember.URI, out timeValues);

                string[] bandsValues;
                _bands.TryGetValue(SelectedMapMember.URI, out bandsValues);

                // The looked-up arrays only choose this branch; the loops below iterate the
                // series' own DimensionValues, which must then be non-null.
                if (dimensionValues != null || timeValues != null)
                {
                    for (int i = 0; i < surfaceProfileSeries.Locations.Count(); i++)
                    {
                        var location = surfaceProfileSeries.Locations.GetValue(i) as CIMChartLocationDefinition;
                        CIMChartSurfaceProfileDimensionValues dimensionValue = surfaceProfileSeries.DimensionValues;
                        // The location colour is computed once per location and reused for every
                        // series paired with it.
                        string location_color = ChartUtils.ToCSSColor(SymbolUtil.GetColor(location.Symbol.Symbol, false) as CIMRGBColor);

                        for (int j = 0; j < dimensionValue.Values.Count(); j++)
                        {
                            var value = dimensionValue.Values.GetValue(j) as CIMChartSurfaceProfileDimensionValue;
                            Dictionary<string, object> seriesProps = new Dictionary<string, object>();

                            string series_color = ChartUtils.ToCSSColor(SymbolUtil.GetColor(value.Symbol.Symbol, false) as CIMRGBColor);

                            seriesProps.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
                            seriesProps.Add("location_color_fill", location_color);
                            seriesProps.Add("series_width", SymbolUtil.GetSymbolSize(value.Symbol.Symbol));
                            seriesProps.Add("series_color_fill", series_color);
                            seriesProps.Add("label", location.Label + " - " + value.Label);
                            seriesProps.Add("enabled", location.Enabled);
                            seriesProps.Add("yScale", surfaceProfileSeries.VerticalScale);
                            seriesProps.Add("chartType", "surfaceProfile");
                            // The id starts from the OriginalLabel of the first LocationCollection
                            // entry whose Label matches, so every location must have a matching
                            // entry there, because FirstOrDefault otherwise yields null.
                            string locLabel = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                            string id = locLabel;

                            // Parts are appended only when present; for example, OriginalLabel
                            // "P1" with value 10 and no time gives "P1|10", and with a NaN value
                            // and no time it gives just "P1".
                            if (!double.IsNaN(value.Value))
                            {
                                id += "|" + value.Value;
                            }

                            if (value.Time != null)
                            {
                                id += "|" + value.Time.Time;
                            }

                            seriesProps.Add("id", id);
                            // Old entries are compared through it["id"].ToString(); for example,
                            // with refresh false and old ids {"P1|10"}, a new "P1|10" gets Refresh
                            // false while "P1|20" gets true.
                            if (!refresh && properties != null && properties.Where(it => it["id"].ToString() == id).Count() > 0)
                            {
                                seriesProps.Add("Refresh", false);
                            }
                            else
                            {
                                seriesProps.Add("Refresh", true);
                            }
                            seriesProperties.Add(seriesProps);
                        }
                    }
                }
                else if (bandsValues != null)
                {
                    for (int i = 0; i < surfaceProfileSeries.Locations.Count(); i++)
                    {
                        var location = surfaceProfileSeries.Locations.GetValue(i) as CIMChartLocationDefinition;
                        string location_color = ChartUtils.ToCSSColor(SymbolUtil.GetColor(location.Symbol.Symbol, false) as CIMRGBColor);

                        for (int j = 0; j < surfaceProfileSeries.Bands.Count(); j++)
                        {
                            var band = surfaceProfileSeries.Bands.GetValue(j) as CIMChartSurfaceProfileBand;
                            string series_color = ChartUtils.ToCSSColor(SymbolUtil.GetColor(band.Symbol.Symbol, false) as CIMRGBColor);

                            Dictionary<string, object> seriesProps = new Dictionary<string, object>();

                            seriesProps.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
                            seriesProps.Add("location_color_fill", location_color);
                            seriesProps.Add("series_width", SymbolUtil.GetSymbolSize(band.Symbol.Symbol));
                            seriesProps.Add("series_color_fill", series_color);
                            seriesProps.Add("label", location.Label + " - " + band.Label);
                            seriesProps.Add("enabled", location.Enabled);
                            seriesProps.Add("yScale", surfaceProfileSeries.VerticalScale);
                            seriesProps.Add("chartType", "surfaceProfile");
                            string locLabel = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                            // Band series ids are the original location label plus the band id,
                            // for example "P1|2".
                            string id = locLabel + "|" + band.BandID;


                            seriesProps.Add("id", id);
                            if (!refresh && properties != null && properties.Where(it => it["id"].ToString() == id).Count() > 0)
                            {
                                seriesProps.Add("Refresh", false);
                            }
                            else
                            {
                                seriesProps.Add("Refresh", true);
                            }
                            seriesProperties.Add(seriesProps);
                        }
                    }
                }
            }
            else if (SourceTypeSelectedIndex == 1 && _layers != null) //raster layer
            {
                // The multidimensional id uses only the layer URI, while the branch below also
                // appends the band id, so the same layer yields different ids in the two modes.
                if (IsMultidimensional)
                {
                    for (int i = 0; i < surfaceProfileSeries.Locations.Count(); i++)
                    {
                        var location = surfaceProfileSeries.Locations.GetValue(i) as CIMChartLocationDefinition;
                        string location_color = ChartUtils.ToCSSColor(SymbolUtil.GetColor(location.Symbol.Symbol, false) as CIMRGBColor);

                        for (int j = 0; j < surfaceProfileSeries.Layers.Count(); j++)
                        {
                            var layer = surfaceProfileSeries.Layers.GetValue(j) as CIMChartSurfaceProfileLayer;
                            string series_color = ChartUtils.ToCSSColor(SymbolUtil.GetColor(layer.Symbol.Symbol, false) as CIMRGBColor);

                            Dictionary<string, object> seriesProps = new Dictionary<string, object>();

                            seriesProps.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
                            seriesProps.Add("location_color_fill", location_color);
                            seriesProps.Add("series_width", SymbolUtil.GetSymbolSize(layer.Symbol.Symbol));
                            seriesProps.Add("series_color_fill", series_color);
                            seriesProps.Add("label", location.Label + " - " + layer.Label);
                            seriesProps.Add("enabled", location.Enabled);
                            seriesProps.Add("yScale", surfaceProfileSeries.VerticalScale);
                            seriesProps.Add("chartType", "surfaceProfile");
                            string locLabel = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                            // Example: original label "P1" and layer URI U give "P1|U".
                            string id = locLabel + "|" + layer.URI;

                            seriesProps.Add("id", id);
                            if (!refresh && properties != null && properties.Where(it => it["id"].ToString() == id).Count() > 0)
                            {
                                seriesProps.Add("Refresh", false);
                            }
                            else
                            {
                                seriesProps.Add("Refresh", true);
                            }
                            seriesProperties.Add(seriesProps);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < surfaceProfileSeries.Locations.Count(); i++)
                    {
                        var location = surfaceProfileSeries.Locations.GetValue(i) as CIMChartLocationDefinition;
                        string location_color = ChartUtils.ToCSSColor(SymbolUtil.GetColor(location.Symbol.Symbol, false) as CIMRGBColor);

                        for (int j = 0; j < surfaceProfileSeries.Layers.Count(); j++)
                        {
                            var layer = surfaceProfileSeries.Layers.GetValue(j) as CIMChartSurfaceProfileLayer;
                            string series_color = ChartUtils.ToCSSColor(SymbolUtil.GetColor(layer.Symbol.Symbol, false) as CIMRGBColor);

                            Dictionary<string, object> seriesProps = new Dictionary<string, object>();

                            seriesProps.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
                            seriesProps.Add("location_color_fill", location_color);
                            seriesProps.Add("series_width", SymbolUtil.GetSymbolSize(layer.Symbol.Symbol));
                            seriesProps.Add("series_color_fill", series_color);
                            seriesProps.Add("label", location.Label + " - " + layer.Label);
                            seriesProps.Add("enabled", location.Enabled);
                            seriesProps.Add("yScale", surfaceProfileSeries.VerticalScale);
                            seriesProps.Add("chartType", "surfaceProfile");
                            string locLabel = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                            // Example: original label "P1", layer URI U and band 3 give "P1|U|3".
                            string id = locLabel + "|" + layer.URI + "|" + layer.BandID;

                            seriesProps.Add("id", id);
                            if (!refresh && properties != null && properties.Where(it => it["id"].ToString() == id).Count() > 0)
                            {
                                seriesProps.Add("Refresh", false);
                            }
                            else
                            {
                                seriesProps.Add("Refresh", true);
                            }
                            seriesProperties.Add(seriesProps);
                        }
                    }
                }                
            }

            // The metadata is replaced wholesale: keys other than "series" in the old JSON are
            // dropped, and an empty list is written when no branch produced entries. TryAdd on the
            // new dictionary always succeeds.
            var newChartProperties = new Dictionary<string, List<Dictionary<string, object>>>();
            newChartProperties.TryAdd("series", seriesProperties);
            chart.MetaData = JsonSerializer.Serialize(newChartProperties);
        }

        /// <summary>
        /// Update sample distance and sample distance increment according the selected map display's spatial reference.
        /// </summary>
        internal async void UpdateSampleDistance(Unit fromUnit)
        {
            // Without a current sample distance or a source unit there is nothing to convert, so
            // both values stay unchanged.
            if (double.IsNaN(SampleDistance)) return;
            if (fromUnit == null) return;

            CIMChart cIMChart = await SelectedChart.getCIMChartAsync();
            if (cIMChart == null)
                return;

            // The target unit comes from the first series' HorizontalUnit; without one, nothing is
            // converted.
            CIMChartSurfaceProfileSeries surfaceProfileSeries = cIMChart.Series[0] as CIMChartSurfaceProfileSeries;
            if (surfaceProfileSeries == null)
                return;
            if (surfaceProfileSeries.HorizontalUnit == null)
                return;

            // Only raster layers supply a cell size, so other map members leave the values
            // untouched.
            BasicRasterLayer rasterLayer = SelectedMapMember as BasicRasterLayer;
            if (rasterLayer == null)
                return;

            // Raster access runs on the QueuedTask thread, as ArcGIS Pro requires for raster and
            // CIM reads.
            var raster = await QueuedTask.Run(() => { return rasterLayer.GetRaster(); });
            if (raster == null)
                return;

            AngularUnit angularUnit = fromUnit as AngularUnit;
            LinearUnit linearUnit = fromUnit as LinearUnit;

            AngularUnit hAngularUnit = surfaceProfileSeries.HorizontalUnit as AngularUnit;
            LinearUnit hLinearUnit = surfaceProfileSeries.HorizontalUnit as LinearUnit;

            // The increment is the mean of the x and y mean cell sizes, treated as being in
            // fromUnit; for example, cells of 30 by 10 give 20 before conversion.
            var cellSize = await QueuedTask.Run(() => { return (raster.GetMeanCellSize().Item1 + raster.GetMeanCellSize().Item2) / 2.0; });
            // Conversion happens only when the source and the series unit are both angular or both
            // linear; a mixed pair leaves both values as they were.
            if (angularUnit != null && hAngularUnit != null)
            {
                SampleDistance = angularUnit.ConvertTo(SampleDistance, hAngularUnit);
                SampleDistanceIncrement = angularUnit.ConvertTo(cellSize, hAngularUnit);
            }
            else if (linearUnit != null && hLinearUnit != null)
            {
                SampleDistance = linearUnit.ConvertTo(SampleDistance, hLinearUnit);
                SampleDistanceIncrement = linearUnit.ConvertTo(cellSize, hLinearUnit);
            }
            // Notifications are raised explicitly after the conversion, and also when no
            // conversion took place.
            NotifyPropertyChanged("SampleDistance");
            NotifyPropertyChanged("SampleDistanceIncrement");
        }

        /// <summary>
        /// Each of these flags raises a change notification through SetProperty and does nothing
        /// else when set.
        /// </summary>
        public bool CalculateAutomaticXMin
        {
            get => _bCalculateAutomaticXMin;
            set => SetProperty(ref _bCalculateAutomaticXMin, value, () => CalculateAutomaticXMin);
        }

        public bool CalculateAutomaticXMax
        {
            get => _bCalculateAutomaticXMax;
            set => SetProperty(ref _bCalculateAutomaticXMax, value, () => CalculateAutomaticXMax);
        }

        public bool CalculateAutomaticYMin
        {
            get => _bCalculateAutomaticYMin;
            set => SetProperty(ref _bCalculateAutomaticYMin, value, () => CalculateAutomaticYMin);
        }

        public bool CalculateAutomaticYMax
        {
            get => _bCalculateAutomaticYMax;
            set => SetProperty(ref _bCalculateAutomaticYMax, value, () => CalculateAutomaticYMax);
        }

        public bool IsDataLabelOn
        {
            get => _bIsDataLabelOn;
            set
            {
                // The chart properties are updated only when SetProperty reports that the value
                // actually changed, so setting the same value again does nothing.
                if (SetProperty(ref _bIsDataLabelOn, value, () => IsDataLabelOn))
                {
                    UpdateChartProperties(false, true);
                }
            }
        }

        /// <summary>
        /// The location graphics are redrawn before any zoom, and the zoom runs only for
        /// multidimensional sources.
        /// </summary>
        private async Task OnSurfaceProfileSelectionChanged(string objID_List)
        {
            await AddLocations(objID_List);
            if (IsMultidimensional)
                await ZoomToSlice(objID_List);
        }

        private async Task AddLocations(string objID_List)
        {
            // Graphics from the previous selection are removed first, so only the current
            // selection is drawn.
            foreach (int graphicId in _overlayrGraphicIDs)
            {
                SketchToolset.RemoveOverlayGraphic(graphicId);
            }
            _overlayrGraphicIDs.Clear();

            // Items are separated by commas; within each item, colon-separated fields 2, 3 and 4
            // hold x, y and an integer WKID. An item with fewer than five fields makes the
            // indexing throw, and an item whose fields do not parse is skipped.
            string[] strPt_Array = objID_List.Split(',');
            foreach (string item in strPt_Array)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    string strX = item.Split(":")[2];
                    if (!string.IsNullOrEmpty(strX) && double.TryParse(strX, out double x))
                    {
                        string strY = item.Split(":")[3];
                        if (!string.IsNullOrEmpty(strY) && double.TryParse(strY, out double y))
                        {
                            string strSRID = item.Split(":")[4];
                            if (!string.IsNullOrEmpty(strSRID) && int.TryParse(strSRID, out int wkid))
                            {
                                // Each point is built in the spatial reference named by its own
                                // item, so points in one list may use different references.
                                var spatialReference = SpatialReferenceBuilder.CreateSpatialReference(wkid);
                                var theGeom = new MapPointBuilderEx { X = x, Y = y, SpatialReference = spatialReference }.ToGeometry();
                                // Every point uses palette entry 1 with alpha 100, so all selected
                                // locations share one colour.
                                var paletteColor = ChartUtils.GetPaletteColor(1);
                                var cimPointSymbol = await QueuedTask.Run(() => { return SymbolUtil.DefaultPointSymbol(CIMColor.CreateRGBColor(paletteColor.Item1, paletteColor.Item2, paletteColor.Item3, 100)); });

                                // The point symbol is sized 7 when it is converted into the
                                // reference used for the overlay.
                                var geomSymbolRef = await ChartUtils.GetSymbol(cimPointSymbol, cimPointSymbol.GetColor(), 7);
                                var overlayGraphicID = await SketchToolset.AddOverlayGraphicAsync(theGeom, geomSymbolRef);
                                // Each graphic flashes for 1000 ms, and the awaits run one item at
                                // a time, so the points appear in list order.
                                await SketchToolset.FlashOverlayGraphicAsync(overlayGraphicID, 1000);

                                // The id is kept so that the next call can remove this graphic.
                                _overlayrGraphicIDs.Add(overlayGraphicID);
                            }
                        }
                    }
                }
            }
        }

    }
}
