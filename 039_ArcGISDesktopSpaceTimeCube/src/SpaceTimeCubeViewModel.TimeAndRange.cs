/*
 * Opens geoprocessing tool dialogs for the current cube, builds parallel lists of start and end
 * time labels from cube metadata, and sets a single numeric range on the selected feature layer
 * from the values of the chosen field. GetTimeStrings reads and parses five metadata entries, then
 * hands the parsed times to UpdateTimeStrings, which fills the shared _timeStartStrings and
 * _timeEndStrings fields. Those lists, with SelectedStartIndex, SelectedEndIndex and EndEnabled,
 * are returned together as a tuple. SetRange runs two queued tasks in order: the first clears the
 * layer's range definitions, the second computes min and max and writes the new definition.
 * IsRealSizeUsed compares the renderer's default symbol size with the cube's symbol dimension, and
 * CheckAttributesInSymbologyToAvoidReRender uses that result to decide whether the size should be
 * updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal abstract partial class SpaceTimeCubeViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Opens the Describe Space Time Cube dialog as a modeless window, with the cube path from
        /// GetCubePath filled in as its first parameter. The work runs on the queued thread.
        /// Because the method is async void, the caller continues at once and cannot await it.
        /// </summary>
        internal async void OpenDescribeTool()
        {
            await QueuedTask.Run(() =>
            {
                IReadOnlyList<string> parameters = Geoprocessing.MakeValueArray(GetCubePath());//Geoprocessing helper method
                Geoprocessing.OpenToolDialogAsync("stpm.DescribeSpaceTimeCube", parameters, null, null, GPExecuteToolFlags.GPThreadCapable, GPToolDialogFlags.ModelessDialog, LocalResources.Resources.ToolTitle_DescribeSpaceTimeCube);
            });
        }

        /// <summary>
        /// Same pattern as OpenDescribeTool, but opens the Subset Space Time Cube dialog with the
        /// cube path prefilled.
        /// </summary>
        internal async void OpenSubsetTool()
        {
            await QueuedTask.Run(() =>
                {
                    IReadOnlyList<string> parameters = Geoprocessing.MakeValueArray(GetCubePath());
                    Geoprocessing.OpenToolDialogAsync("stpm.SubsetSpaceTimeCube", parameters, null, null, GPExecuteToolFlags.GPThreadCapable, GPToolDialogFlags.ModelessDialog, LocalResources.Resources.ToolTitle_SubsetSpaceTimeCube);
                });           
        }

        public string SpatialExtentURI { get; set; }

        public ConfigureExtentViewModel.SpatialExtentOption CurrentSpatialExtentOption
        { get; set; } = ConfigureExtentViewModel.SpatialExtentOption.None;//by default the spatial extent is the whole cube

        /// <summary>
        /// Returns the start labels, end labels, selected start index, selected end index and the
        /// end-enabled flag. If any of the five metadata values is empty or fails to parse, the
        /// method returns freshly emptied lists and leaves the current selection state unchanged.
        /// </summary>
        public (List<string>, List<string>, int, int, bool) GetTimeStrings(CIMMapTimeDisplay mapTime, CIMTimeDataDefinition layerTime)
        {
            // The fields are reset before any early return, so a failed call yields empty lists
            // rather than labels left over from an earlier cube.
            _timeStartStrings = new List<string>();
            _timeEndStrings = new List<string>();
            string s_left = GetMetadataValue("left_start_time");
            string s_right = GetMetadataValue("right_start_time");
            string s_timeStepCount = GetMetadataValue("num_time");
            string s_timeUnits = GetMetadataValue("time_units");
            string s_timeStep = GetMetadataValue("time_step");

            if (string.IsNullOrEmpty(s_left) || string.IsNullOrEmpty(s_right) || string.IsNullOrEmpty(s_timeStepCount) || string.IsNullOrEmpty(s_timeUnits) || string.IsNullOrEmpty(s_timeStep))
            {
                return (_timeStartStrings, _timeEndStrings, SelectedStartIndex, SelectedEndIndex, EndEnabled);
            }

            // Times and the step are parsed with the English culture rather than the user's, so
            // the decimal point in time_step is read the same way on every machine.
            var culture = new System.Globalization.CultureInfo("en");
            string yearFormat = "yyyy";
            string monthFormat = "MM";
            string dayFormat = "dd";
            culture.DateTimeFormat.FullDateTimePattern = $"{yearFormat}-{monthFormat}-{dayFormat} hh:mm:ss";

            // All four parses must succeed. Only the step count is parsed without a culture
            // argument, so it uses the current culture.
            if (!DateTime.TryParse(s_left, culture.DateTimeFormat, out var curr_left) ||
                !DateTime.TryParse(s_right, culture.DateTimeFormat, out var curr_right) ||
                !double.TryParse(s_timeStep, NumberStyles.Float, culture, out var time_step) ||
                !long.TryParse(s_timeStepCount, out var time_step_count))
                return (_timeStartStrings, _timeEndStrings, SelectedStartIndex, SelectedEndIndex, EndEnabled);

           
            // curr_left and curr_right are passed by ref. After the call they hold the times one
            // step past the last label, and this method does not use them again.
            UpdateTimeStrings(mapTime, layerTime, s_timeUnits, ref curr_left, ref curr_right, time_step, time_step_count);//Update the list of dates that are presented in the result

            // Both indices at -1 mean nothing has been selected yet, so the whole span is chosen.
            // For example, 12 steps give start 0 and end 11. If no labels were produced, the end
            // index becomes -1.
            if (SelectedEndIndex == -1 && SelectedStartIndex == -1)
            {
                SelectedStartIndex = 0;
                SelectedEndIndex = _timeEndStrings.Count - 1;
                EndEnabled = false;
            }

            return (_timeStartStrings, _timeEndStrings, SelectedStartIndex, SelectedEndIndex, EndEnabled);
        }

        /// <summary>
        /// updates the list of times, projected to the current time reference of the map time
        /// </summary>
        /// <param name="mapTime"></param>
        /// <param name="layerTime"></param>
        /// <param name="timeUnits"></param>
        /// <param name="curr_left"></param>
        /// <param name="curr_right"></param>
        /// <param name="timeStep"></param>
        /// <param name="stepCount"></param>
        private void UpdateTimeStrings(CIMMapTimeDisplay mapTime, CIMTimeDataDefinition layerTime, string timeUnits, ref DateTime curr_left, ref DateTime curr_right, double timeStep, long stepCount)
        {
            // Cleared again, so the lists only ever hold labels for the current call.
            _timeStartStrings = new List<string>();
            _timeEndStrings = new List<string>();

            // Times are projected only when both the map and the layer carry a time reference.
            // Otherwise they stay as read from the metadata.
            if (mapTime?.TimeReference != null)
            {
                if (layerTime?.TimeReference != null)
                {
                    curr_left = TimeZoneProjectionHelper.ProjectTimeToTimeReference(curr_left, layerTime.TimeReference, mapTime.TimeReference);
                    curr_right = TimeZoneProjectionHelper.ProjectTimeToTimeReference(curr_right, layerTime.TimeReference, mapTime.TimeReference);
                }
            }

            // Each of the stepCount passes adds one start and one end label, then advances both
            // times by timeStep units. The unit is chosen by the first case-insensitive substring
            // match, in the order year, month, week, day, hour, minute, second. A unit that
            // matches none of these adds nothing, so both lists end up empty.
            for (int i = 0; i < stepCount; i++)
            {
                if (timeUnits.ToLower().Contains("year"))
                {
                    _timeStartStrings.Add(curr_left.ToString("d"));
                    _timeEndStrings.Add(curr_right.ToString("d"));
                    // Years and months truncate timeStep to an int, so a step of 1.5 advances by
                    // 1. For example, a left time of 2000-01-01 with step 2 and count 3 yields
                    // short dates in 2000, 2002 and 2004.
                    curr_left = curr_left.AddYears((int)timeStep);
                    curr_right = curr_right.AddYears((int)timeStep);
                }
                else if (timeUnits.ToLower().Contains("month"))
                {
                    _timeStartStrings.Add(curr_left.ToString("d"));
                    _timeEndStrings.Add(curr_right.ToString("d"));
                    curr_left = curr_left.AddMonths((int)timeStep);
                    curr_right = curr_right.AddMonths((int)timeStep);
                }
                else if (timeUnits.ToLower().Contains("week"))
                {
                    _timeStartStrings.Add(curr_left.ToString("d"));
                    _timeEndStrings.Add(curr_right.ToString("d"));
                    // Weeks are converted to days, so a step of 2 advances 14 days. The "d" format
                    // shows the date only.
                    curr_left = curr_left.AddDays(timeStep*7);
                    curr_right = curr_right.AddDays(timeStep*7);
                }
                else if (timeUnits.ToLower().Contains("day"))
                {
                    _timeStartStrings.Add(curr_left.ToString("d"));
                    _timeEndStrings.Add(curr_right.ToString("d"));
                    curr_left = curr_left.AddDays(timeStep);
                    curr_right = curr_right.AddDays(timeStep);
                }
                else if (timeUnits.ToLower().Contains("hour"))
                {
                    // Hour and minute steps use the "g" pattern, a short date plus short time.
                    // Second steps use "G", the long time pattern, so seconds remain visible.
                    _timeStartStrings.Add(curr_left.ToString("g"));
                    _timeEndStrings.Add(curr_right.ToString("g"));
                    curr_left = curr_left.AddHours(timeStep);
                    curr_right = curr_right.AddHours(timeStep);
                }
                else if (timeUnits.ToLower().Contains("minute"))
                {
                    _timeStartStrings.Add(curr_left.ToString("g"));
                    _timeEndStrings.Add(curr_right.ToString("g"));
                    curr_left = curr_left.AddMinutes(timeStep);
                    curr_right = curr_right.AddMinutes(timeStep);
                }
                else if (timeUnits.ToLower().Contains("second"))
                {
                    _timeStartStrings.Add(curr_left.ToString("G"));
                    _timeEndStrings.Add(curr_right.ToString("G"));
                    curr_left = curr_left.AddSeconds(timeStep);
                    curr_right = curr_right.AddSeconds(timeStep);
                }
            }
        }

        #region Implement INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave it null.
            PropertyChangedEventHandler? handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
        /// <summary>
        /// Setting the item also stores its field name in _metadata under key_rangeField. The
        /// stored value is null when the item or its field is null. No PropertyChanged notification
        /// is raised.
        /// </summary>
        public RangeItem SelectedRangeItem
        {
            get
            {
                return _selectedRangeItem;
            }
            set
            {
                _selectedRangeItem = value;
                _metadata[key_rangeField] = _selectedRangeItem?.Field?.Name;
            }
        }
        /// <summary>
        /// Works on the most recently selected layer in the active table of contents and does
        /// nothing unless that layer is a FeatureLayer. Because the method is async void, callers
        /// cannot await the two queued tasks.
        /// </summary>
        internal async void SetRange()
        {

            var mapToc = SpaceTimeCubeModule.MappingInternal.ActiveTOC;
            FeatureLayer SelectedCubeAnalysisLayer = null;
            if (mapToc != null)
            {
                if (mapToc.MostRecentlySelectedLayer != null)
                {
                    SelectedCubeAnalysisLayer = mapToc.MostRecentlySelectedLayer as FeatureLayer;
                }
                
            }
            

            if (SelectedCubeAnalysisLayer == null)
                return;

            //always remove the renderer ranges before trying to calculate the new range so that the features underlying the current symbology won't interfere with the calculation.
            await QueuedTask.Run(() =>
            {
                // The definition is read, edited and written back with SetDefinition. Changes to
                // the copy take effect only through that call.
                var def = (CIMBasicFeatureLayer)SelectedCubeAnalysisLayer.GetDefinition();
                var table = def.FeatureTable;
                table.RangeDefinitions = Array.Empty<CIMRangeDefinition>();
                def.FeatureTable = table;

                SelectedCubeAnalysisLayer.SetDefinition(def);
            });

            await QueuedTask.Run(() =>
                {
                    if (SelectedRangeItem != null)
                    {
                        string varName = SelectedRangeItem.Field?.Name;
                        if (varName == null)
                            return;
                        double min = 0.0, max = 0.0;
                        // The ESTIMATED theme gets a fixed 0 to 1 range, and no rows are read.
                        if (SelectedRangeItem.Theme.Name == "ESTIMATED")
                        {
                            min = 0.0; max = 1.0;
                        }
                        else
                        {
                            // The first cursor pass only counts rows, to size the array. The
                            // second pass fills it. nrows counts every row, while i counts only
                            // non-null values.
                            int nrows = 0;
                            var table = ((BasicFeatureLayer)SelectedCubeAnalysisLayer).GetTable();
                            if (table == null)
                                return;
                            var path = table.GetPath();
                            bool isSqlite = false;
                            if (path == null)//path is null for both sqlite and CSV, but does not seem possible to distinguish
                                isSqlite = true;
                            var rowCur = ((BasicFeatureLayer)SelectedCubeAnalysisLayer).Search();
                            while (rowCur.MoveNext())
                            {
                                nrows++;
                            }
                            rowCur.Dispose();
                            double[] values = new double[nrows];

                            rowCur = ((BasicFeatureLayer)SelectedCubeAnalysisLayer).Search();
                            int i = 0;
                            while (rowCur.MoveNext())
                            {
                                object val = null;
                                // The SQLite case reads the value through the row indexer by field
                                // name. The other case looks up the field index with FindField and
                                // reads the original value.
                                if (isSqlite)//access the value (for SQLITE express)
                                {
                                    val = rowCur.Current[varName];
                                }
                                else//access the value (for the non-express version of SQLITE)
                                {
                                    val = rowCur.Current.GetOriginalValue(rowCur.FindField(varName));
                                }
                                if (!(val is DBNull))
                                    values[i++] = Convert.ToDouble(val);
                            }
                            rowCur.Dispose();
                            table.Dispose();

                            // Only the first i slots hold real values. Take(i) keeps the unused
                            // trailing zeros out of the result. For example, with 5 rows and 2
                            // nulls, i is 3 and min and max come from 3 values. With no non-null
                            // values, the range stays 0 to 0.
                            if (i > 0)
                            {
                                min = values.Take(i).Min();
                                max = values.Take(i).Max();

                            }
                        }

                        var def = (CIMBasicFeatureLayer)SelectedCubeAnalysisLayer.GetDefinition();
                        var featureTable = def.FeatureTable;
                        var newRange = new CIMRangeDefinition();
                        var rangeDefs = new CIMRangeDefinition[1];
                        rangeDefs[0] = new CIMRangeDefinition
                        {
                            FieldName = varName,
                            Name = varName, //The Name doesn't seem to affect anything at least not in the UI                           
                            CustomFullExtent = new CIMRange(),

                        };
                        rangeDefs[0].CustomFullExtent.Min = min;
                        rangeDefs[0].CustomFullExtent.Max = max;
                        rangeDefs[0].CurrentRange = new CIMRange() { Min = min, Max = max };//CurrentRange is the variable that gets stored in the layer file. If CustomFullExtent is not set, then there will be an error if calculating the symbology morethan once, because FullRange will be used.

                        // The whole RangeDefinitions array is replaced with this one entry.
                        // ActiveRangeName is set to the field name, the same value as the
                        // definition's Name, so this range becomes the active one.
                        featureTable.RangeDefinitions = rangeDefs;
                        featureTable.ActiveRangeName = varName;

                        def.FeatureTable = featureTable;

                        SelectedCubeAnalysisLayer.SetDefinition(def);


                    }
                });

        }

        /// <summary>
        /// Returns null unless the renderer is non-null, this object is a CubeViewModel, the
        /// renderer is a unique value or class breaks renderer, and the grid type is
        /// PointOrMultipoint. Otherwise it returns whether the first symbol dimension exactly
        /// equals the default symbol's size.
        /// </summary>
        public bool? IsRealSizeUsed(CIMRenderer renderer)
        {
            if (renderer == null)
                return null;
            var cubeVM = this as CubeViewModel;
            if (cubeVM == null)
                return null;
            var ur = renderer as CIMUniqueValueRenderer;
            if (ur != null)
            {
                if (cubeVM != null && cubeVM.GridType == UGridType.PointOrMultipoint)
                    return cubeVM.GetSymbolDimension()[0] == ur.DefaultSymbol.Symbol.GetSize();
            }
            else
            {
                var cr = renderer as CIMClassBreaksRenderer;
                if (cr!=null)
                {
                    if (cubeVM != null && cubeVM.GridType == UGridType.PointOrMultipoint)
                        return cubeVM.GetSymbolDimension()[0] == cr.DefaultSymbol.Symbol.GetSize();
                }
            }

           return null;
        }

        /// <summary>
        /// to prevent the unnecessary recalculating of the symbology associated with a momentarily-changed attribute.
        /// </summary>
        /// <returns></returns>
        internal async Task<bool> CheckAttributesInSymbologyToAvoidReRender()
        {
            // Returns false when no variable is selected. It returns true unless the selected
            // theme is null and the layer's renderer yields a non-false IsRealSizeUsed result.
            var mapToc = SpaceTimeCubeModule.MappingInternal.ActiveTOC;
            FeatureLayer SelectedCubeAnalysisLayer = null;
            if (SelectedVariable == null) return false;
            if (mapToc != null)
            {
                if (mapToc.MostRecentlySelectedLayer != null)
                {
                    SelectedCubeAnalysisLayer = mapToc.MostRecentlySelectedLayer as FeatureLayer;
                    string url = (mapToc.MostRecentlySelectedLayer as MapMember).URI.ToString();
                }
            }
            // Stays true whenever SelectedTheme is set, when no feature layer is selected, or when
            // the layer has no renderer.
            bool updateSize = true;

            if (SelectedTheme == null)
            {
                await QueuedTask.Run(() =>
                {
                    var renderer = SelectedCubeAnalysisLayer?.GetRenderer();
                    if (renderer != null)
                    {
                        var result = IsRealSizeUsed(renderer);
                        // Only an explicit false keeps updateSize true. Both true and null set it
                        // to false, so a renderer that is neither unique value nor class breaks
                        // also turns the update off.
                        if (result == false)
                        {
                            updateSize = true;
                        }
                        else
                        {
                            updateSize = false;
                        }
                            
                    }
                });
            }

            return updateSize;
        }
    }//class
}//namespace
