/*
 * Builds the thematic rendering for the feature layer most recently selected in the active table
 * of contents. RenderThematicMap checks that the layer's table opens and clears any ground
 * elevation surface in a scene. It then uses a GenerateTheme helper to reset time and range and to
 * set elevation and map time by the chosen time option, and picks unique-value, graduated-color or
 * manual-break symbology from the theme name before restoring the layer's definition query.
 * UpdateHighlightForecast adds or removes a TIME_STEP-based transparency visual variable,
 * SetTimeProperties turns cube metadata into the active view's time, and GetValuesByLocation
 * splits one location's service values by field.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.SpaceTimeCube
{
  internal abstract partial class SpaceTimeCubeViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Because this is async void, a caller regains control at the first await that yields and
        /// cannot await completion. resetRange is passed on to ResetTimeAndRange.
        /// justApplyTimeSteps stops the method after elevation and time are set, before any
        /// symbology or definition-query change.
        /// </summary>
        internal async void RenderThematicMap(bool resetRange = true, bool justApplyTimeSteps = false)
        {
            // Both selections are needed: SelectedTheme supplies the field name and the theme name
            // that picks the symbology branch, and SelectedVariable's text is passed as the label
            // to every symbology call.
            if (SelectedTheme == null || SelectedVariable == null)
            {
                return;
            }
            MapTOC mapToc = SpaceTimeCubeModule.MappingInternal.ActiveTOC;
            FeatureLayer SelectedCubeAnalysisLayer = null;
            string activeDefinitionQuery = "";
            if (mapToc != null && mapToc.MostRecentlySelectedLayer != null)
            {
                // The as-cast yields null for a selected layer that is not a FeatureLayer, and
                // rendering later stops at the null check.
                SelectedCubeAnalysisLayer = mapToc.MostRecentlySelectedLayer as FeatureLayer;
                string uriString = mapToc.MostRecentlySelectedLayer.URI.ToString();
                // The query is captured here, before any theme branch rewrites the layer's
                // DefinitionExpression, so the end of the method can put the user's filter back.
                activeDefinitionQuery = SelectedCubeAnalysisLayer?.DefinitionQuery ?? "";
            }

            if (SelectedCubeAnalysisLayer != null)
            {
                // GetTable has to run on the queued worker thread. The table is only checked for
                // existence and is disposed at once; a null table ends rendering without changes.
                bool result = await QueuedTask.Run(() =>
                {
                    var table = SelectedCubeAnalysisLayer.GetTable();

                    if (table == null)
                    {
                        return false;
                    }
                    table.Dispose();
                    return true;
                });

                if (!result)
                {
                    return;
                }
            }

            // This runs before the null-layer check further down, so a scene's ground elevation
            // surface is removed even when no feature layer ends up being rendered. SetDefinition
            // is called only when a surface is actually present.
            if (MapView.Active?.Map?.IsScene == true)
            {
                var m = MapView.Active.Map;
                await QueuedTask.Run(() =>
               {
                   var def = m.GetDefinition();
                   if (def.GroundElevationSurfaceLayer != null)
                   {
                       def.GroundElevationSurfaceLayer = null;
                       m.SetDefinition(def);
                   }
               });
            }

            // If no feature layer is selected (SelectedCubeAnalysisLayer is still null at this
            // point) or no map view is active, rendering stops.
            if (SelectedCubeAnalysisLayer == null || MapView.Active == null)
            {
                return;
            }
            // The shape type chooses the elevation mode below and decides whether the built point
            // symbol is passed to the symbology calls.
            mitaDorType shapeType = SelectedCubeAnalysisLayer.ShapeType;
            GenerateTheme helper = new GenerateTheme(this);

            double symbolXYSize = 100.0;
            double symbolHeight = 100.0;
            String symbolType = "";
            bool is3D = false;

            // Time and range are reset first, so the elevation and time settings applied by the
            // branches below build on the reset state.
            await helper.ResetTimeAndRange(SelectedCubeAnalysisLayer, resetRange, true);

            // Polygon layers get "Absolute/scale" and every other shape gets "Absolute". This
            // value is used by the 3D time-window branch and the shape-time-window branch, while
            // the no-time branch uses "On Ground" instead.
            string elevationInfo = "Absolute";
            if (shapeType == mitaDorType.mitaDorPolygon)
            {
                elevationInfo = "Absolute/scale";
            }
            //Prompt results: START or END depends on configuration xml
            //Use END TIME if the xml doesn't have its value
            bool isEndTimeAlignment = true;
            // The check is a case-sensitive substring test, so any metadata value containing
            // "START" selects start alignment and every other value selects end alignment.
            if (GetMetadataValue("time_step_alignment").Contains("START"))
            {
                isEndTimeAlignment = false;
            }
            else
            {
                isEndTimeAlignment = true;
            }

            // Only indices 0, 1 and 2 are handled; any other TimeOptionSelectedIndex skips all
            // time handling and goes straight to symbology.
            bool timeWindow = TimeOptionSelectedIndex == 0;
            bool noTime = TimeOptionSelectedIndex == 1;
            bool shapeTimeWindow = TimeOptionSelectedIndex == 2;

            if (timeWindow)
            {
                //base on a time window, which includes time step interval.
                if (MapView.Active.ViewingMode == MapViewingMode.Map)
                {  
                    //2D Map: Star or End time align non revelant
                    SetTimeProperties(helper, SelectedCubeAnalysisLayer, true, isEndTimeAlignment);
                }
                else
                {
                    //3D Map: Star or End time align  MATTERS (no MOVING elevation mode in TimeWindow MODE). Elevation data need to be changed to START/END to match that specific time
                    await helper.SetLayerElevation(SelectedCubeAnalysisLayer, elevationInfo);
                }
            }
            else if (noTime)
            {
                //no time window, not including time step interval.
                await helper.SetLayerElevation(SelectedCubeAnalysisLayer, "On Ground");

                // SetTimeProperties is async void and not awaited here, so this method continues
                // into symbology while that call is still waiting on SetTimePropertiesNew and its
                // 500 ms pause.
                SetTimeProperties(helper, SelectedCubeAnalysisLayer, true, isEndTimeAlignment);

            }
            else if (shapeTimeWindow)
            {
                //Need elevation data (START/END) to match that specific time.  Only Single clock.
                await helper.SetLayerElevation(SelectedCubeAnalysisLayer, elevationInfo);

                //2D & 3D Map: Star or End time align non revelant 
                TimeRange shapeTimeRange = await helper.SetTimePropertiesNew(SelectedCubeAnalysisLayer, false, "START_DATE", "END_DATE", GetMetadataValue("left_start_time"), GetMetadataValue("right_end_time"), GetMetadataValue("right_start_time"), GetMetadataValue("time_step"), GetMetadataValue("time_units"), isEndTimeAlignment);
                // In this mode isSingleTime is false, so the range spans the START_DATE and
                // END_DATE fields. The 500 ms delay comes before the view time is set, and any
                // exception from the assignment is swallowed by the empty catch.
                if (MapView.Active != null)
                {
                    try
                    {
                        await Task.Delay(500);
                        MapView.Active.Time = shapeTimeRange;
                    }
                    catch { }
                }

                if (MapView.Active.Time != null)
                {
                    // This runs after the view time has been assigned above, so the cleared
                    // start is kept.
                    MapView.Active.Time.Start = null;
                }
            }
            // With justApplyTimeSteps set, the renderer and the definition query are left exactly
            // as they were.
            if (justApplyTimeSteps)
            {
                return;
            }

            // The list must hold at least two entries: index 0 is the XY size and index 1 is the
            // height. These overwrite the 100.0 defaults set above.
            List<double> slist = GetSymbolDimension();
            symbolXYSize = slist[0];
            symbolHeight = slist[1];
            // is3D is true for every viewing mode other than Map, so the point symbol is built as
            // a 3D symbol in scene views.
            symbolType = GetSymbolTypeName(shapeType, MapView.Active.ViewingMode);
            is3D = MapView.Active.ViewingMode != MapViewingMode.Map;
            // The point symbol is built on the worker thread for every shape type, but only point
            // layers receive it in the symbology calls at the end.
            CIMPointSymbol pointSymbol = await QueuedTask.Run(() =>
            {
                return helper.GetPointSymbol(symbolType, symbolXYSize, symbolHeight, IsRealWorldSymbolSize(), is3D);
            });

            String fieldName = SelectedTheme.Theme.Field.Name;
            String SelectedCubeVariable = SelectedVariable.Text;
            // These defaults decide the symbology routing further down. A theme that sets only
            // symbolClasses gets unique values, a theme that sets a ramp gets graduated colors,
            // and a theme that sets manualClasses gets manual breaks.
            UVSymbolClass[] symbolClasses = null;
            string colorRampName = "";
            bool manualClasses = false;
            bool reverseColorRamp = false;
            bool exclude = false;
            int numberOfClasses = 7;
            // This is a separate if, not part of the else-if chain that follows. RAW_VALUE matches
            // none of the later names, so it ends as graduated colors with 5 classes instead of
            // the default 7.
            if (SelectedTheme.Theme.Name == "RAW_VALUE")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                colorRampName = "Purples (Continuous)_Sequential_2";
                numberOfClasses = 5;
            }
            if (SelectedTheme.Theme.Name == "ESTIMATED")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                // Unique values 0 and 1, each with its own fixed color and resource label.
                symbolClasses = new UVSymbolClass[]
                        {
                        new UVSymbolClass(0, new int[] {225,225,225}, true, Resources.TrueValues),
                        new UVSymbolClass(1, new int[] {230,127,0}, true, Resources.Estimated)
                        };
            }
            else if (SelectedTheme.Theme.Name == "HS_BIN")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                // Seven unique values from -3 to 3. The sign separates the cold labels from the
                // hot labels, and 0 is the not-significant class.
                symbolClasses = new UVSymbolClass[]
                       {
                        new UVSymbolClass(-3, new int[] {0, 77,168}, true, Resources.Confidence_Cold99),
                        new UVSymbolClass(-2, new int[] {115,178,255}, true, Resources.Confidence_Cold95),
                        new UVSymbolClass(-1, new int[] {190,210,255}, true, Resources.Confidence_Cold90),
                        new UVSymbolClass(0, new int[] {225,225,225}, true, Resources.NotSignificant),
                        new UVSymbolClass(1, new int[] {255, 190, 190}, true, Resources.Confidence_Hot90),
                        new UVSymbolClass(2, new int[] {255, 127, 127}, true, Resources.Confidence_Hot95),
                        new UVSymbolClass(3, new int[] {230, 0, 0}, true, Resources.Confidence_Hot99),
                       };
            }
            else if (SelectedTheme.Theme.Name == "HS_ZSCORE")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                // For manual breaks, each class value is the upper end of its label's range: -2.58
                // is labelled " < -2.58" and 1.96 is labelled "1.645 - 1.96". The final class
                // carries the "> 2.58" label.
                symbolClasses = new UVSymbolClass[]{
                         new UVSymbolClass(-2.58, new int[] {5,48,97}, " < -2.58", false),
                         new UVSymbolClass(-1.96, new int[] {48,121,182}, "-2.58 -  -1.96", false),
                         new UVSymbolClass(-1.645, new int[] {135,190,218}, "-1.96 - -1.645", false),
                         new UVSymbolClass(0, new int[] {220, 234, 242}, "-1.645 - 0", false),
                         new UVSymbolClass(1.645, new int[] {251, 227, 213}, "0 - 1.645", false),
                         new UVSymbolClass(1.96, new int[] {240, 155, 122}, "1.645 - 1.96", false),
                         new UVSymbolClass(2.58, new int[] {193, 55,58}, "1.96 -  2.58", false),
                         new UVSymbolClass(10000000, new int[] {103,0,31}, "> 2.58", false),
                        };
                manualClasses = true;
                exclude = false;
                reverseColorRamp = true;
                colorRampName = "Red-Blue (Continuous)_Diverging_2";

            }
            else if (SelectedTheme.Theme.Name == "HS_PVALUE")
            {
                // There are no fixed classes here, so the theme goes to graduated colors with a
                // reversed ramp and the default 7 classes.
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                exclude = false;
                reverseColorRamp = true;
                colorRampName = "Red-Purple (Continuous)_Sequential_2";

            }
            else if (SelectedTheme.Theme.Name == "CO_INDEX")
            {
                // ExcludeNulls is not called here. Instead, the layer's DefinitionExpression is
                // overwritten to keep only non-null values greater than -5555. The filter written
                // here is cleared or replaced by the definition-query step at the end.
                await (QueuedTask.Run(() =>
                {
                    CIMBasicFeatureLayer basicLayer = (CIMBasicFeatureLayer)(SelectedCubeAnalysisLayer.GetDefinition());
                    basicLayer.FeatureTable.DefinitionExpression = fieldName + " is Not Null And (" + fieldName + " > -5555)";
                    SelectedCubeAnalysisLayer.SetDefinition(basicLayer);
                }));

                // The breaks are multiples of the interval. For example, with interval 0.5 the
                // breaks are -1.0, -0.5, -0.0000001, 0, 0.5, 1.0 and 10000000, labelled "<
                // -1.000", "-1.000 - -0.500" and so on. The "F3" labels use the current culture's
                // decimal separator.
                double interval = await helper.GetResidualInterval(SelectedCubeAnalysisLayer, fieldName, double.NaN);

                symbolClasses = new UVSymbolClass[]{
                        new UVSymbolClass(-2*interval, new int[] {10, 139, 31}, " < "+(-2*interval).ToString("F3"), false),
                        new UVSymbolClass(-interval, new int[] {96, 178, 85}, (-2*interval).ToString("F3")+" - "+(-interval).ToString("F3"), false),
                        new UVSymbolClass(-0.0000001, new int[] {175, 217, 144}, (-interval).ToString("F3")+" - -0.0000001", false),
                        new UVSymbolClass(0, new int[] {249,254,204}, "0", true),
                        new UVSymbolClass(interval, new int[] {207, 183, 194}, "0.0000001 - "+interval.ToString("F3"), false),
                        new UVSymbolClass(2*interval, new int[] {162, 113, 181}, interval.ToString("F3")+" - "+(2*interval).ToString("F3"), false),
                        new UVSymbolClass(10000000, new int[] {109,43,165}, "> "+(2*interval).ToString("F3"), false)
                         };
                manualClasses = true;
                exclude = false;
                reverseColorRamp = true;
                colorRampName = "Purple-Green (Continuous)_Diverging_2";
            }
            else if (SelectedTheme.Theme.Name == "CO_PVALUE")
            {
                // Uses the same null and -5555 filter as CO_INDEX, then graduated colors with a
                // reversed ramp.
                await (QueuedTask.Run(() =>
                {
                    CIMBasicFeatureLayer basicLayer = (CIMBasicFeatureLayer)(SelectedCubeAnalysisLayer.GetDefinition());
                    basicLayer.FeatureTable.DefinitionExpression = fieldName + " is Not Null And (" + fieldName + " > -5555)";
                    SelectedCubeAnalysisLayer.SetDefinition(basicLayer);
                }));
                exclude = false;
                reverseColorRamp = true;
                colorRampName = "Red-Purple (Continuous)_Sequential_2";
            }
            else if (SelectedTheme.Theme.Name == "CO_ZTRAN")
            {
                // Uses the same filter as CO_INDEX, then the same eight manual breaks and labels
                // as HS_ZSCORE.
                await (QueuedTask.Run(() =>
                {
                    CIMBasicFeatureLayer basicLayer = (CIMBasicFeatureLayer)(SelectedCubeAnalysisLayer.GetDefinition());
                    basicLayer.FeatureTable.DefinitionExpression = fieldName + " is Not Null And (" + fieldName + " > -5555)";
                    SelectedCubeAnalysisLayer.SetDefinition(basicLayer);
                }));
                symbolClasses = new UVSymbolClass[]{
                         new UVSymbolClass(-2.58, new int[] {5,48,97}, " < -2.58", false),
                         new UVSymbolClass(-1.96, new int[] {48,121,182}, "-2.58 -  -1.96", false),
                         new UVSymbolClass(-1.645, new int[] {135,190,218}, "-1.96 - -1.645", false),
                         new UVSymbolClass(0, new int[] {220, 234, 242}, "-1.645 - 0", false),
                         new UVSymbolClass(1.645, new int[] {251, 227, 213}, "0 - 1.645", false),
                         new UVSymbolClass(1.96, new int[] {240, 155, 122}, "1.645 - 1.96", false),
                         new UVSymbolClass(2.58, new int[] {193, 55, 58}, "1.96 -  2.58", false),
                         new UVSymbolClass(10000000, new int[] {103,0,31}, "> 2.58", false),
                    };
                manualClasses = true;
                exclude = false;
                reverseColorRamp = true;
                colorRampName = "Red-Blue (Continuous)_Diverging_2";

            }
            else if (SelectedTheme.Theme.Name == "CO_TYPE")
            {
                // Unlike the other CO_ themes, this one uses ExcludeNulls rather than the ">
                // -5555" expression. The -5555 value appears as its own unique class, labelled
                // with Resources.InitialTimeStep.
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                symbolClasses = new UVSymbolClass[]
                       {
                        new UVSymbolClass(-5555, new int[]{130,130,130}, true, Resources.InitialTimeStep),
                        new UVSymbolClass(0, new int[]{225,225,225}, true, Resources.NotSignificant),
                        new UVSymbolClass(1, new int[]{225, 190, 190}, true, Resources.CO_HighHigh),
                        new UVSymbolClass(2, new int[]{230, 0, 0}, true, Resources.CO_HighLow),
                        new UVSymbolClass(3, new int[]{0, 77, 168}, true, Resources.CO_LowHigh),
                        new UVSymbolClass(4, new int[]{190,232,255}, true, Resources.CO_LowLow),
                       };
            }
            else if (SelectedTheme.Theme.Name.Contains("COEF"))
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                colorRampName = "Yellow-Green (Continuous)_Sequential_2";
            }
            else if (SelectedTheme.Theme.Name == "RESIDUAL")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);

                // This follows the same interval-based layout as CO_INDEX, with a different
                // palette and ramp. It filters with ExcludeNulls instead of the "> -5555"
                // expression.
                double interval = await helper.GetResidualInterval(SelectedCubeAnalysisLayer, fieldName, double.NaN);

                symbolClasses = new UVSymbolClass[]{
                        new UVSymbolClass(-2*interval, new int[] {45, 0, 75}, " < "+(-2*interval).ToString("F3"), false),
                        new UVSymbolClass(-interval, new int[] {113, 90, 160}, (-2*interval).ToString("F3")+" - "+(-interval).ToString("F3"), false),
                        new UVSymbolClass(-0.0000001, new int[] {191, 187, 218}, (-interval).ToString("F3")+" - -0.0000001", false),
                        new UVSymbolClass(0, new int[] {247,247,247}, "0", true),
                        new UVSymbolClass(interval, new int[] {253, 197, 127}, "0.0000001 - "+interval.ToString("F3"), false),
                        new UVSymbolClass(2*interval, new int[] {209, 116, 15}, interval.ToString("F3")+" - "+(2*interval).ToString("F3"), false),
                        new UVSymbolClass(10000000, new int[] {127,59,8}, "> "+(2*interval).ToString("F3"), false)
                         };
                manualClasses = true;
                exclude = false;
                reverseColorRamp = true;
                colorRampName = "Orange-Purple (Continuous)_Diverging_2";

            }
            else if (SelectedTheme.Theme.Name == "FIT")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                colorRampName = "Blues (Continuous)_Sequential_2";
            }
            else if (SelectedTheme.Theme.Name == "OUTLIER")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                // The array is filled in reverse value order, so value 1 is at index 0 and value
                // -1 is at index 2. SetUniqueValueSymbology receives the classes in this index
                // order.
                symbolClasses = new UVSymbolClass[3];
                symbolClasses[2] = new UVSymbolClass(-1, new int[] { 27, 120, 55 }, true, Resources.Outlier_Below);
                symbolClasses[1] = new UVSymbolClass(0, new int[] { 225, 225, 225 }, true, Resources.Outlier_None);
                symbolClasses[0] = new UVSymbolClass(1, new int[] { 118, 42, 131 }, true, Resources.Outlier_Above);
            }
            else if (SelectedTheme.Theme.Name == "CPD")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                // Two unique values: 0 for no change point and 1 for a change point.
                symbolClasses = new UVSymbolClass[2];
                symbolClasses[0] = new UVSymbolClass(0, new int[] { 225, 225, 225 }, true, Resources.ChangePoint_None);
                symbolClasses[1] = new UVSymbolClass(1, new int[] { 212, 17, 89 }, true, Resources.ChangePoint_Change);
            }
            else if (SelectedTheme.Theme.Name == "TRENDCOMP")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                colorRampName = "Green-Blue (Continuous)_Sequential_2";
            }
            else if (SelectedTheme.Theme.Name == "LEVELCOMP")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                colorRampName = "Orange-Red (Continuous)_Sequential_2";
            }
            else if (SelectedTheme.Theme.Name == "LEVELTRENDCOMP")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                colorRampName = "Greens (Continuous)_Sequential_2";
            }
            else if (SelectedTheme.Theme.Name == "SEASONCOMP")
            {
                await helper.ExcludeNulls(SelectedCubeAnalysisLayer, fieldName);
                colorRampName = "Purple-Red (Continuous)_Sequential_2";
            }

            // This branch gets ESTIMATED, HS_BIN, CO_TYPE, OUTLIER and CPD. A theme name that
            // matches no branch has neither classes nor a ramp, so it falls to the graduated-color
            // call with an empty ramp name.
            if (!manualClasses && colorRampName == "" && symbolClasses != null)
            {
                // Only point layers receive the built symbol and the real-world size flag. Other
                // shapes get a null symbol and false.
                if (shapeType == mitaDorType.mitaDorPoint)
                {
                    await helper.SetUniqueValueSymbology(SelectedCubeAnalysisLayer, fieldName, SelectedCubeVariable, symbolClasses, pointSymbol, IsRealWorldSymbolSize(), symbolXYSize, symbolHeight, true, false, null);
                }
                else
                {
                    await helper.SetUniqueValueSymbology(SelectedCubeAnalysisLayer, fieldName, SelectedCubeVariable, symbolClasses, null, false, symbolXYSize, symbolHeight, true, false, null);
                }
            }
            else if (!manualClasses)
            {
                if (shapeType == mitaDorType.mitaDorPoint)
                {
                    await helper.SetGraduatedColorSymbology(SelectedCubeAnalysisLayer, fieldName, SelectedCubeVariable, pointSymbol, IsRealWorldSymbolSize(), symbolXYSize, symbolHeight, colorRampName, reverseColorRamp, exclude, numberOfClasses);
                }
                else
                {
                    await helper.SetGraduatedColorSymbology(SelectedCubeAnalysisLayer, fieldName, SelectedCubeVariable, null, false, symbolXYSize, symbolHeight, colorRampName, reverseColorRamp, exclude, numberOfClasses);
                }
            }
            else
            {
                // Manual breaks are used by HS_ZSCORE, CO_ZTRAN, CO_INDEX and RESIDUAL, each of
                // which also supplies a ramp name here.
                if (shapeType == mitaDorType.mitaDorPoint)
                {
                    await helper.SetManualBreaks(SelectedCubeAnalysisLayer, fieldName, SelectedCubeVariable, symbolClasses, pointSymbol, IsRealWorldSymbolSize(), symbolXYSize, symbolHeight, true, false, null, colorRampName);
                }
                else
                {
                    await helper.SetManualBreaks(SelectedCubeAnalysisLayer, fieldName, SelectedCubeVariable, symbolClasses, null, false, symbolXYSize, symbolHeight, true, false, null, colorRampName);
                }
            }

            // This restores the filter captured at the start, which a theme branch may have
            // overwritten.
            if (!string.IsNullOrEmpty(activeDefinitionQuery))
            {
                await (QueuedTask.Run(() =>
                {
                    bool exists = false;
                    // The loop does not break, so if several stored queries share the captured
                    // where clause, the last match ends up active. When no stored query matches, a
                    // new one is created from the clause.
                    foreach (DefinitionQuery dq in SelectedCubeAnalysisLayer.DefinitionQueries)
                    {
                        if (dq.WhereClause == activeDefinitionQuery)
                        {
                            SelectedCubeAnalysisLayer.SetActiveDefinitionQuery(dq.Name);
                            exists = true;
                        }
                    }
                    if (!exists)
                    {
                        SelectedCubeAnalysisLayer.SetDefinitionQuery(activeDefinitionQuery);
                    }
                }));
            }
            else
            {
                await (QueuedTask.Run(() =>
                {
                    // With no filter captured at the start, the expression is emptied. This also
                    // removes the "> -5555" filter written by the CO_INDEX, CO_PVALUE and CO_ZTRAN
                    // branches.
                    CIMBasicFeatureLayer basicLayer = (CIMBasicFeatureLayer)(SelectedCubeAnalysisLayer.GetDefinition());
                    basicLayer.FeatureTable.DefinitionExpression = "";// no filter
                    SelectedCubeAnalysisLayer.SetDefinition(basicLayer);
                }));
            }
        }

        /// <summary>
        /// Acts on the same most-recently-selected feature layer as RenderThematicMap, but only
        /// changes the renderer's visual variables.
        /// </summary>
        public async void UpdateHighlightForecast()
        {
            MapTOC mapToc = SpaceTimeCubeModule.MappingInternal.ActiveTOC;
            FeatureLayer SelectedCubeAnalysisLayer = null;
            if (mapToc != null && mapToc.MostRecentlySelectedLayer != null)
            {
                SelectedCubeAnalysisLayer = mapToc.MostRecentlySelectedLayer as FeatureLayer;
                string uriString = mapToc.MostRecentlySelectedLayer.URI.ToString();
            }
            // The returned text is inserted directly into the Arcade expression below, so it must
            // be a value that compares with TIME_STEP.
            string forcastBin = GetBeginForecastBin();
            // If there is no forecast start bin or no feature layer is selected, nothing changes
            // and any existing highlight stays in place.
            if (!string.IsNullOrEmpty(forcastBin) && SelectedCubeAnalysisLayer != null)
            {
                await (QueuedTask.Run(() =>
                {
                    string expression = "";
                    CIMTransparencyVisualVariable trans = new CIMTransparencyVisualVariable();
                    // Features before the forecast start evaluate to 0.5 and the rest to 1. For
                    // example, with a bin of 10, TIME_STEP 7 gives 0.5 and TIME_STEP 12 gives 1.
                    expression = string.Format("iif($feature.TIME_STEP < {0}, 0.5, 1)", forcastBin);

                    CIMExpressionInfo exprInfo = new CIMExpressionInfo();
                    exprInfo.Expression = expression;
                    exprInfo.ReturnType = ExpressionReturnType.Default;

                    // DataValues 0.5 and 1 pair with the transparency values, so pre-forecast
                    // features get HighlightScale transparency and forecast features get 5.0.
                    trans.TransparencyValues = new[] { HighlightScale, 5.0 };
                    trans.DataValues = new double[] { 0.5, 1 };
                    trans.ValueExpressionInfo = exprInfo;

                    // SelectedCubeAnalysisLayer is not null here, because the check above skips
                    // this task when no feature layer is selected.
                    CIMRenderer renderer = SelectedCubeAnalysisLayer.GetRenderer();
                    // Each renderer type is cast and written back separately because
                    // VisualVariables is set on the concrete CIM renderer. Any other renderer type
                    // is left untouched. When highlighting is off, VisualVariables is set to null,
                    // which removes every visual variable on the renderer, not only the
                    // transparency one.
                    if (renderer is CIMClassBreaksRenderer)
                    {
                        CIMClassBreaksRenderer cbr = renderer as CIMClassBreaksRenderer;
                        cbr.VisualVariables = HighlightForeCastChecked ? new CIMVisualVariable[] { trans } : null;
                        SelectedCubeAnalysisLayer.SetRenderer(cbr);
                    }
                    else if (renderer is CIMDotDensityRenderer)
                    {
                        CIMDotDensityRenderer cbr = renderer as CIMDotDensityRenderer;
                        cbr.VisualVariables = HighlightForeCastChecked ? new CIMVisualVariable[] { trans } : null;
                        SelectedCubeAnalysisLayer.SetRenderer(cbr);
                    }
                    else if (renderer is CIMProportionalRenderer)
                    {
                        CIMProportionalRenderer cbr = renderer as CIMProportionalRenderer;
                        cbr.VisualVariables = HighlightForeCastChecked ? new CIMVisualVariable[] { trans } : null;
                        SelectedCubeAnalysisLayer.SetRenderer(cbr);
                    }
                    else if (renderer is CIMSimpleRenderer)
                    {
                        CIMSimpleRenderer cbr = renderer as CIMSimpleRenderer;
                        cbr.VisualVariables = HighlightForeCastChecked ? new CIMVisualVariable[] { trans } : null;
                        SelectedCubeAnalysisLayer.SetRenderer(cbr);
                    }
                    else if (renderer is CIMUniqueValueRenderer)
                    {
                        CIMUniqueValueRenderer cbr = renderer as CIMUniqueValueRenderer;
                        cbr.VisualVariables = HighlightForeCastChecked ? new CIMVisualVariable[] { trans } : null;
                        SelectedCubeAnalysisLayer.SetRenderer(cbr);
                    }
                }));
            }
        }


        /// <summary>
        /// isSingleTime and isEndTimeAlignment are forwarded unchanged, along with the metadata
        /// time bounds, step and units. The view time is only assigned when a map view is active
        /// after the range comes back.
        /// </summary>
        public async void SetTimeProperties(GenerateTheme helper, FeatureLayer lyr, bool isSingleTime, bool isEndTimeAlignment)
        {
            TimeRange timeRange = await helper.SetTimePropertiesNew(lyr, isSingleTime, "START_DATE", "END_DATE", GetMetadataValue("left_start_time"), GetMetadataValue("right_end_time"), GetMetadataValue("right_start_time"), GetMetadataValue("time_step"), GetMetadataValue("time_units"), isEndTimeAlignment);
            //wait for 500 ms to let UI thread has time to reset time. 
            //Otherwise, when link 3D Map with 2D Map. It could reset time back to what it's been before.
            if (MapView.Active != null)
            {
                try
                {
                    // Thread.Sleep blocks whichever thread resumes after the await for the full
                    // 500 ms. An exception from the time assignment is swallowed by the empty
                    // catch.
                    Thread.Sleep(500);
                    MapView.Active.Time = timeRange;
                }
                catch { }
            }
        }

        /// <summary>
        /// The work runs on the worker thread. The service is created once and cached in _DEService
        /// for later calls, and the task returns null when no service can be obtained.
        /// </summary>
        public Task<Dictionary<string, double[]>> GetValuesByLocation(string[] fields, long location_id)
        {
            return QueuedTask.Run<Dictionary<string, double[]>>(() =>
             {
                 if (_DEService == null)
                 {
                     _DEService = SpaceTimeCubeModule.GetDEModule().GetDEService(Project.Current.GetID(), Url);
                 }
                 if (_DEService != null)
                 {


                     // The result starts with one flag per requested field, where 0 means the
                     // field has no data. The values for the fields that do have data follow,
                     // interleaved.
                     double[] resultArray = _DEService.GetValuesSpaceTimeCubeLayer(Url, fields, location_id);
                     double[] fieldsAreReturned = resultArray.Take(fields.Length).ToArray();
                     double[] data = resultArray.Skip(fields.Length).ToArray();


                     Dictionary<string, double[]> dataValuesByField = new Dictionary<string, double[]>();
                     int index = 0;
                     for (int i = 0; i < fieldsAreReturned.Length; i++)
                     {
                         if (fieldsAreReturned[i] == 0)
                         {
                             // A field with no data gets an empty array and does not advance
                             // index, so index counts only the fields that have data.
                             dataValuesByField.Add(fields[i], new double[0]);
                         }
                         else
                         {
                             try
                             {
                                 //Need add try/catch as Residual could be null data. Index will change after it.
                                 dataValuesByField.Add(fields[i],
                           data.Where((x, j) => j % fieldsAreReturned.Sum() == index).ToArray());
                                 index++;
                             }
                             catch
                             {
                                 dataValuesByField.Add(fields[i], new double[0]);
                             }
                         }

                     }
                     return dataValuesByField;
                 }
                 return null;
             });
        }

    }
}
