/*
 * Builds the chart's per-series metadata JSON from the trajectory profile series and keeps the
 * chart pane's supporting state for it. UpdateMetadata pairs each variable with each feature, each
 * layer, or the first feature, depending on SeriesTypeSelectedIndex. It copies size, color, label,
 * enabled and id into a record and reuses the previous metadata to decide each record's Refresh
 * flag. InitializeFieldsAndVariables reads field indexes and numeric variable names from the
 * selected trajectory layer's footprint and point sublayers on the QueuedTask thread. Other
 * members create and tear down two sketch toolsets, keep a single area-of-interest overlay
 * graphic, and flash chart-selected features on the map. SeriesTypeSelectedIndex also picks the
 * sublayer to flash and which tools are visible.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// A view model for trajectory profile data pane.
    /// </summary>
    internal partial class TrajectoryProfileDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Replaces chart.MetaData with a JSON object whose only key, "series", holds one record
        /// per generated series. With refresh true, every record gets Refresh true. With refresh
        /// false, only ids already present in the old metadata get Refresh false.
        /// </summary>
        private void UpdateMetadata(CIMChart chart, bool refresh)
        {
            if (chart == null)
                return;

            // Only the first series of the chart is read; the chart is expected to hold at least
            // one series.
            var series = chart.Series[0] as CIMChartTrajectoryProfileSeries;
            var metadata = new List<Dictionary<string, object>>();

            // Returning here leaves the existing MetaData untouched rather than writing an empty
            // series list.
            if (series.Features == null && series.Layers == null) 
                return;

            List<Dictionary<string, object>> seriesMetaData = new List<Dictionary<string, object>>();

            // If MetaData is empty, seriesMetaData stays an empty list, so no id matches and every
            // record gets Refresh true.
            if (!string.IsNullOrEmpty(chart.MetaData))
            {
                var xx = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(chart.MetaData);

                // When the "series" key is absent, TryGetValue sets seriesMetaData to null; the id
                // checks below test for null before searching.
                xx?.TryGetValue("series", out seriesMetaData);
            }

            // Modes 0 and 1 produce one record per variable and feature pair. For example, 2
            // variables and 3 features give 6 records.
            if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 1)
            {
                foreach (var v in series.Variables)
                {
                    var variableColor = ChartUtils.ToCSSColor(SymbolUtil.GetColor(v.Symbol.Symbol, false) as CIMRGBColor);

                    foreach (var f in series.Features)
                    {
                        var featureColor = ChartUtils.ToCSSColor(SymbolUtil.GetColor(f.Symbol.Symbol, false) as CIMRGBColor);

                        // Mode 0 colors both the marker and the line with the feature's symbol
                        // color, and mode 1 uses the variable's. Only one of the two values
                        // survives into the record.
                        if (SeriesTypeSelectedIndex == 0)
                        {
                            variableColor = featureColor;
                        }
                        else if (SeriesTypeSelectedIndex == 1)
                        {
                            featureColor = variableColor;
                        }

                        var record = new Dictionary<string, object>();

                        // Mode 0 sizes the location marker from the variable symbol and the line
                        // width from the feature symbol. Mode 1 swaps these two sources.
                        if (SeriesTypeSelectedIndex == 0)
                        {
                            record.Add("location_size", SymbolUtil.GetSymbolSize(v.Symbol.Symbol));
                            record.Add("location_color_fill", variableColor);
                            record.Add("series_width", SymbolUtil.GetSymbolSize(f.Symbol.Symbol));
                            record.Add("series_color_fill", featureColor);
                        }
                        else if (SeriesTypeSelectedIndex == 1)
                        {
                            record.Add("location_size", SymbolUtil.GetSymbolSize(f.Symbol.Symbol));
                            record.Add("location_color_fill", featureColor);
                            record.Add("series_width", SymbolUtil.GetSymbolSize(v.Symbol.Symbol));
                            record.Add("series_color_fill", variableColor);
                        }

                        // A mode 1 series is labeled by its variable and a mode 0 series by its
                        // feature.
                        if (SeriesTypeSelectedIndex == 1)
                        {
                            record.Add("label", v.Label);
                        }
                        else
                        {
                            record.Add("label", f.Label);
                        }

                        // Enabled always comes from the variable, so every record of one variable
                        // shares the same state.
                        record.Add("enabled", v.Enabled);

                        // for now lets not dig deep into uniquely identifying features in the map
                        var id = v.Name + " | " + f.ID.ToString();
                        // This id is the key matched against the previous metadata. Variable
                        // "Temp" with feature ID 7 gives "Temp | 7".
                        record.Add("id", id);

                        // Matching uses the string form of each old record's "id" value. Any
                        // existing match keeps Refresh false unless a full refresh was requested.
                        if (!refresh && seriesMetaData != null && seriesMetaData.Where(it => it["id"].ToString() == id).Count() > 0)
                        {
                            record.Add("Refresh", false);
                        }
                        else
                        {
                            record.Add("Refresh", true);
                        }

                        record.Add("chartType", "trajectoryProfile");

                        metadata.Add(record);
                    }
                }
            }
            else if (SeriesTypeSelectedIndex == 2)
            {
                // Mode 2 pairs each variable with each layer instead of each feature.
                foreach (var v in series.Variables)
                {
                    var variableColor = ChartUtils.ToCSSColor(SymbolUtil.GetColor(v.Symbol.Symbol, false) as CIMRGBColor);

                    foreach (var l in series.Layers)
                    {
                        var layerColor = ChartUtils.ToCSSColor(SymbolUtil.GetColor(l.Symbol.Symbol, false) as CIMRGBColor);

                        // Both fills end up with the layer's color; the variable's symbol only
                        // contributes the marker size.
                        variableColor = layerColor;

                        var record = new Dictionary<string, object>();

                        record.Add("location_size", SymbolUtil.GetSymbolSize(v.Symbol.Symbol));
                        record.Add("location_color_fill", variableColor);
                        record.Add("series_width", SymbolUtil.GetSymbolSize(l.Symbol.Symbol));
                        record.Add("series_color_fill", layerColor);

                        record.Add("label", l.Label);

                        record.Add("enabled", v.Enabled);

                        // for now lets not dig deep into uniquely identifying features in the map
                        var id = v.Name + " | " + l.URI + " | " + l.ID.ToString();
                        // Layer ids add the layer URI between variable name and layer ID, so equal
                        // layer IDs from different URIs stay distinct.
                        record.Add("id", id);

                        if (!refresh && seriesMetaData != null && seriesMetaData.Where(it => it["id"].ToString() == id).Count() > 0)
                        {
                            record.Add("Refresh", false);
                        }
                        else
                        {
                            record.Add("Refresh", true);
                        }

                        record.Add("chartType", "trajectoryProfile");

                        metadata.Add(record);
                    }
                }
            }
            else if (SeriesTypeSelectedIndex == 3)
            {
                // Mode 3 emits one record per variable, all tied to the first feature only.
                foreach (var v in series.Variables)
                {
                    var f = series.Features.FirstOrDefault();
                    // The feature does not depend on the variable, so an empty feature list stops
                    // the loop and no records are produced.
                    if (f == null)
                        break;

                    var record = new Dictionary<string, object>();

                    // The marker takes the feature's symbol size and color, while the line takes
                    // the variable's width and color.
                    record.Add("location_size", SymbolUtil.GetSymbolSize(f.Symbol.Symbol));
                    record.Add("location_color_fill", ChartUtils.ToCSSColor(SymbolUtil.GetColor(f.Symbol.Symbol, false) as CIMRGBColor));
                    record.Add("series_width", SymbolUtil.GetSymbolSize(v.Symbol.Symbol));
                    record.Add("series_color_fill", ChartUtils.ToCSSColor(SymbolUtil.GetColor(v.Symbol.Symbol, false) as CIMRGBColor));

                    // The label reads, for example, "Temp - Trajectory 12" for variable label Temp
                    // and trajectory ID 12.
                    record.Add("label", v.Label + " - Trajectory " + f.TrajectoryID.ToString());

                    record.Add("enabled", v.Enabled);

                    // for now lets not dig deep into uniquely identifying features in the map
                    var id = v.Name + " | " + f.TrajectoryID.ToString();
                    // This id uses TrajectoryID rather than the feature ID, so it matches old
                    // records by trajectory.
                    record.Add("id", id);

                    if (!refresh && seriesMetaData != null && seriesMetaData.Where(it => it["id"].ToString() == id).Count() > 0)
                    {
                        record.Add("Refresh", false);
                    }
                    else
                    {
                        record.Add("Refresh", true);
                    }

                    record.Add("chartType", "trajectoryProfile");

                    metadata.Add(record);
                }
            }

            // Any other mode index leaves the list empty, so the chart's metadata is overwritten
            // with an empty series list.
            var mdata = new Dictionary<string, List<Dictionary<string, object>>>();
            mdata.Add("series", metadata);

            chart.MetaData = JsonSerializer.Serialize(mdata);
        }

        /// <summary>
        /// These four flags store the value and raise a change notification through SetProperty;
        /// their setters start no chart update.
        /// </summary>
        public bool CalculateAutomaticXMin
        {
            get
            {
                return _bCalculateAutomaticXMin;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticXMin, value, () => CalculateAutomaticXMin);
            }
        }

        public bool CalculateAutomaticXMax
        {
            get
            {
                return _bCalculateAutomaticXMax;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticXMax, value, () => CalculateAutomaticXMax);
            }
        }

        public bool CalculateAutomaticYMin
        {
            get
            {
                return _bCalculateAutomaticYMin;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticYMin, value, () => CalculateAutomaticYMin);
            }
        }

        public bool CalculateAutomaticYMax
        {
            get
            {
                return _bCalculateAutomaticYMax;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticYMax, value, () => CalculateAutomaticYMax);
            }
        }

        public bool IsDataLabelOn
        {
            get
            {
                return _bIsDataLabelOn;
            }
            set
            {
                var refresh = SetProperty(ref _bIsDataLabelOn, value, () => IsDataLabelOn);
                // The chart properties are pushed again only when SetProperty reports that the
                // value actually changed.
                if (refresh)
                {
                    UpdateChartProperties(false, true);
                }
            }
        }

        /// <summary>
        /// Expects a comma-separated list whose entries contain colon-separated parts; the third
        /// part is taken as the object ID. For example, "a:b:42" flashes feature 42.
        /// </summary>
        private void OnTrajectoryProfileSelectionChanged(string objID_List)
        {
            var p = SelectedMapMember as TrajectoryLayer;

            if (p == null)
                return;

            FeatureTrajectorySubLayer fl = null;

            // Mode 3 charts points, so its selections map to the point sublayer; every other mode
            // maps to the footprint sublayer.
            if (SeriesTypeSelectedIndex == 3)
                fl = p.GetPointLayer();
            else
                fl = p.GetFootprintLayer();

            if (fl == null)
            {
                return;
            }

            var objIDs = objID_List.Split(',');
            foreach (var objID in objIDs)
            {
                if (string.IsNullOrEmpty(objID)) continue;
                var id = objID.Split(":")[2];
                if (string.IsNullOrEmpty(id)) continue;

                long featureId;
                // Entries whose third part is not an integer are skipped silently rather than
                // failing the whole list.
                if (!long.TryParse(id, out featureId))
                    continue;

                ChartsModule.ActiveChartPaneVM.MapView.FlashFeature(fl, featureId);
            }
        }

        private Task<bool> InitializeFieldsAndVariables()
        {
            // Sublayer searches and table access run inside QueuedTask.Run. The task yields false
            // when the member is not a trajectory layer, a cursor is null, the point sublayer is
            // missing or its row count is -1.
            return QueuedTask.Run(() =>
            {
                var bl = SelectedMapMember as TrajectoryLayer;

                if (bl == null)
                    return false;

                var fl = bl.GetFootprintLayer();

                // This cursor is opened only to resolve footprint field indexes; FindField yields
                // -1 for any name the sublayer lacks.
                RowCursor cur = fl.Search(new QueryFilter());

                if (cur == null)
                    return false;

                _cycleFieldIndex = cur.FindField("CycleNumber");
                _passFieldIndex = cur.FindField("PassNumber");
                _sensorFieldIndex = cur.FindField("SensorName");

                _startTimeFieldIndex = cur.FindField("StartTime");
                _endTimeFieldIndex = cur.FindField("EndTime");
                cur.Dispose();

                var pl = bl.GetPointLayer();
                if (pl == null)
                {
                    return false;
                }
                using (var plTable = pl.GetTable())
                {
                    // A count of -1 is treated as an unusable point table, and initialization
                    // stops before any variables are read.
                    if (plTable.GetCount() == -1)
                        return false;
                }

                cur = pl.Search(new QueryFilter());

                if (cur == null)
                    return false;

                var fields = cur.GetFields();

                _timeFieldIndex = cur.FindField("Time");

                _trajectoryIDFieldIndex = cur.FindField("TrajectoryID");

                // The lat, lon and Time FieldInfo entries are set only when a field with that
                // exact name exists; otherwise the previous value is kept.
                var latField = fields.Where(it => it.Name == "lat").FirstOrDefault();
                if (latField != null)
                {
                    _latField = new FieldInfo(latField.Name, latField.Name, latField.FieldType, null);
                }

                var lonField = fields.Where(it => it.Name == "lon").FirstOrDefault();
                if (lonField != null)
                {
                    _lonField = new FieldInfo(lonField.Name, lonField.Name, lonField.FieldType, null);
                }

                var timeField = fields.Where(it => it.Name == "Time").FirstOrDefault();
                if (timeField != null)
                {
                    _timeField = new FieldInfo(timeField.Name, timeField.Name, timeField.FieldType, null);
                }

                // Every numeric point field except OBJECTID, lon, lat and TrajectoryID becomes a
                // chartable variable.
                var nFields = from it in fields where ChartUtils.IsNumeric(it.FieldType) && 
                              it.Name != "OBJECTID" && it.Name != "lon" && it.Name != "lat" && it.Name != "TrajectoryID" select it;
                if (nFields != null && nFields.Count() > 0)
                {
                    foreach (var field in nFields)
                    {
                        // Names are appended to the existing _variables collection, which is not
                        // cleared first.
                        _variables.Add(field.Name);
                    }
                }

                cur.Dispose();

                // The notification is raised from inside the queued task, after all variable names
                // have been added.
                NotifyPropertyChanged("Variables");

                return true;
            });
        }

        /// <summary>
        /// Collects trajectory layers depth first, starting at the map's top level or at the given
        /// group's children. A map holding T1 and group G containing T2 yields T1 then T2.
        /// </summary>
        private IEnumerable<Layer> GetLayers(GroupLayer groupLayer = null)
        {
            var layers = SelectedMapMember.Map.Layers.Where(it => it is TrajectoryLayer).ToList();

            if (groupLayer != null)
                layers = groupLayer.Layers.Where(it => it is TrajectoryLayer).ToList();

            var innerLayers = SelectedMapMember.Map.Layers.Where(it => it is GroupLayer).Cast<GroupLayer>();
            if (groupLayer != null)
                innerLayers = groupLayer.Layers.Where(it => it is GroupLayer).Cast<GroupLayer>();

            //
            // recursively fetch all the layers in the sub-groups
            //
            foreach (var v in innerLayers)
            {
                // Each nested group is searched with the same rules, so trajectory layers at any
                // depth are included.
                layers.AddRange(GetLayers(v));
            }

            return layers;
        }

        public SketchToolset SketchToolset { get; private set; }
        /// <summary>
        /// The feature sketch tools are hidden in mode 2, the layer-based mode.
        /// </summary>
        public bool AreSketchToolsVisible => SeriesTypeSelectedIndex != 2;
        /// <summary>
        /// Calling this again while a toolset exists does nothing, so only one feature toolset is
        /// ever active.
        /// </summary>
        private void InitializeSketchTools()
        {
            if (SketchToolset != null)
                return;

            SketchToolset = new SketchToolset();

            List<SketchToolInfo> sketchInfos = new List<SketchToolInfo>();
            sketchInfos.AddRange(new List<SketchToolInfo>()
            {
                new SketchToolInfo("rectangle", SketchToolType.Rectangle)
            });

            // The id prefix adds the current local time in yyyyMMddHHmmss form. A finished
            // rectangle sketch is handed to OnFeatureSelected.
            SketchToolset.Initialize("TrajectoryProfileTools_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_",
                      SelectedMapMember?.Map?.URI,
                      sketchInfos,
                      sketchInfo => OnFeatureSelected(sketchInfo),
                      null, false);
            SketchToolset.Activate();
            // Raised after Activate, so bindings receive a toolset that is already live.
            NotifyPropertyChanged("SketchToolset");
        }

        private void UninitializeSketchTools()
        {
            SketchToolset?.Uninitialize();
            // Clearing the reference lets InitializeSketchTools build a new toolset next time.
            SketchToolset = null;
        }

        public SketchToolset AOISketchToolset { get; private set; }

        /// <summary>
        /// Builds the AOI toolset with circle, rectangle, polygon, lasso, a separator and
        /// trajectory selection; like the feature toolset, it is built at most once.
        /// </summary>
        private void InitializeAOISketchTools()
        {
            if (AOISketchToolset != null)
                return;

            AOISketchToolset = new SketchToolset();

            List<SketchToolInfo> sketchInfos = new List<SketchToolInfo>();
            sketchInfos.AddRange(new List<SketchToolInfo>()
            {
                new SketchToolInfo("circle", SketchToolType.Circle),
                new SketchToolInfo("rectangle", SketchToolType.Rectangle),
                new SketchToolInfo("polygon", SketchToolType.Polygon),
                new SketchToolInfo("lasso", SketchToolType.Lasso),
                new SketchToolInfo("sep_3", SketchToolType.Separator_3),
                new SketchToolInfo("selftr", SketchToolType.SelectTrajectory),
            });

            // The "TrajectoryProfileTools1_" prefix keeps this toolset's ids apart from the
            // feature toolset's "TrajectoryProfileTools_" ids.
            AOISketchToolset.Initialize("TrajectoryProfileTools1_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_",
                      SelectedMapMember?.Map?.URI,
                      sketchInfos,
                      sketchInfo => OnAOISelected(sketchInfo),
                      null, false);
            AOISketchToolset.Activate();
            NotifyPropertyChanged("AOISketchToolset");
        }

        private void UninitializeAOISketchTools()
        {
            AOISketchToolset?.Uninitialize();
            AOISketchToolset = null;
        }

        /// <summary>
        /// Sketches without a finished geometry are ignored. Otherwise the old overlay is removed
        /// first, so at most one AOI graphic is displayed.
        /// </summary>
        private async Task OnAOISelected(SketchInfo sketchInfo)
        {
            if (sketchInfo.FinishedSketch == null)
                return;

            AOISketchToolset.RemoveOverlayGraphic(_aoiGraphicID);

            await AddAOIGeometry(sketchInfo.FinishedSketch);
        }

        /// <summary>
        /// The stored AOI is a 2D polygon rebuilt from JSON, while the overlay graphic is drawn
        /// from the geometry as received.
        /// </summary>
        private async Task AddAOIGeometry(Geometry geometry)
        {
            if (geometry == null)
                return;

            // convert to 2D
            var s = geometry.ToJson();
            var g = JsonSerializer.Deserialize<Dictionary<string, object>>(s);
            // Removing "hasZ" and then adding it as false forces the flag even when the sketch
            // JSON carried true.
            g.Remove("hasZ");
            g.TryAdd("hasZ", false);
            s = JsonSerializer.Serialize(g);
            _aoiGraphicGeometry = ArcGIS.Core.Geometry.PolygonBuilderEx.FromJson(s);

            // The overlay uses the default polygon symbol passed to ChartUtils.GetSymbol with
            // CIMColor.NoColor() and a value of 1.0.
            var symbol = await ChartUtils.GetSymbol(SymbolFactory.Instance.DefaultPolygonSymbol, CIMColor.NoColor(), 1.0);

            // The returned graphic ID is kept so the next sketch or a delete can remove this
            // graphic.
            _aoiGraphicID = await AOISketchToolset.AddOverlayGraphicAsync(geometry, symbol);

            NotifyPropertyChanged("IsAOIVisible");
        }

        /// <summary>
        /// Visibility follows the stored AOI geometry, not the graphic ID.
        /// </summary>
        public bool IsAOIVisible => _aoiGraphicGeometry != null;

        public ICommand DeleteAOICommand { get; private set; }

        /// <summary>
        /// Removes the graphic and then resets the ID to -1 and the geometry to null, which hides
        /// the AOI controls.
        /// </summary>
        private void OnDeleteAOI()
        {
            AOISketchToolset.RemoveOverlayGraphic(_aoiGraphicID);
            _aoiGraphicID = -1;
            _aoiGraphicGeometry = null;
            NotifyPropertyChanged("IsAOIVisible");
        }

        /// <summary>
        /// The AOI tools are hidden in mode 3, the point-based mode.
        /// </summary>
        public bool IsAOISketchToolVisible => SeriesTypeSelectedIndex != 3;

        public bool IsMessageLabelVisible
        {
            get { return _isMessageLabelVisible; }
            set { SetProperty(ref _isMessageLabelVisible, value, () => IsMessageLabelVisible); }
        }

        public string MessageLabelText
        {
            get { return _messageLabelText; }
            set
            {
                SetProperty(ref _messageLabelText, value, () => MessageLabelText);
                // Any non-empty text shows the label and empty or null text hides it, so setting
                // the text overrides a direct visibility change.
                IsMessageLabelVisible = !string.IsNullOrEmpty(MessageLabelText);
            }
        }

        /// <summary>
        /// Series type keys that start with "dummy" are kept out of the list shown to the user.
        /// </summary>
        public List<string> SeriesTypes => _seriesTypes.Keys.Where(it => !it.StartsWith("dummy")).ToList();

        public ObservableCollection<FieldInfo> XAxisList 
        { 
            get => _xAxisList;
            set
            {
                SetProperty(ref _xAxisList, value, () => XAxisList);
            }
        }

        public int XAxisSelectedIndex
        {
            get { return _xAxisSelectedIndex; }
            set
            {
                var refresh = SetProperty(ref _xAxisSelectedIndex, value, () => XAxisSelectedIndex);
                // All follow-up work, including axis reinitialization, runs only when the index
                // actually changed.
                if (refresh)
                {
                    // when the selected x-axis is a date field, provide options to group or aggregate the data
                    UseTimeIntervals = XAxisList.ElementAtOrDefault(value)?.FieldType_ == FieldType.Date;

                    // Listeners always receive the change, but the flag passed lets them update
                    // the chart only when updates are allowed, metadata is not being rebuilt, and
                    // the view model has finished initializing.
                    OnTabPropertyChange?.Invoke("XAxisSelectedIndex", XAxisList.ElementAtOrDefault(value), _canUpdateChart && !_bMetadataUpdating && ViewModelInitialized);

                    // The cached chart view model is found by layer URI and chart name. If none is
                    // found, the method returns early and skips the AreAggregationOptionsVisible
                    // notification as well.
                    var mapView = ChartsModule.GetModule().FindCachedChartVM(SelectedChart.LayerURI, SelectedChart.ChartName) as TrajectoryProfileViewModel;
                    if (mapView == null)
                        return;

                    var axisVM = mapView.TrajectoryProfileAxesVM as ChartGenericAxesViewModel;
                    if (axisVM == null) return;

                    // Index 3 is treated as the Time entry: date-time axis options are enabled and
                    // the generic x-axis options are disabled.
                    if (XAxisSelectedIndex == 3) // Time
                    {
                        axisVM.DateTimeOptionsEnabled = true;
                        axisVM.XAxisOptions.AxisOptionsEnabled = false;
                    }
                    else
                    {
                        axisVM.DateTimeOptionsEnabled = false;
                        axisVM.XAxisOptions.AxisOptionsEnabled = true;
                    }

                    // The axes view model is marked uninitialized and then rebuilt through a
                    // DelayedInvoker(200) task rather than inline in this setter.
                    axisVM.ViewModelInitialized = false;

                    new DelayedInvoker(200).InvokeTask(async () =>
                    {
                        await axisVM.InitializeAsync();
                    });

                    NotifyPropertyChanged("AreAggregationOptionsVisible");
                }
            }
        }
    }
}
