/*
 * Builds the area-of-interest picker and fills the start and end dimension values of the
 * multidimensional extent settings. The picker lists only polygon feature layers. Picking a layer
 * reads the shapes of its selected features, or of all its features when none are selected, on the
 * queued task thread and merges them into one geometry bag stored as the AOI. A reset command
 * clears that AOI. The dimension code checks a raster dimensional definition's minimum and maximum
 * values, turns them into start and end values, and sends them to the time or Z setup. These steps
 * share the Settings object and _mdimInfoHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
    {
        private void SetupAOIPicker(Geometry aoiGeometry)
        {
            // The geometry is stored before the reset command is built, so the command's enabled
            // state matches from the start.
            Settings.AOIGeometry = aoiGeometry;

            // The lambda sends every list selection to OnFeatureLayerListSelectionChanged, and the
            // single predicate limits the list to polygon feature layers.
            Settings.AOIPickerVM = new LayerListViewModel(
                (o, s) =>
                    OnFeatureLayerListSelectionChanged(o, s),
                new List<Predicate<Layer>>
                    {
                        ActiveViewLayerListBuilder.IsPolygonFeatureLayer
                    },
                    null,
                    "",
                    "",
                    "_aoiPicker",
                    "",
                    "",
                    null,
                    "")
            {
                // When an initial AOI exists, the combo text shows the AOIDefined label, not a
                // layer name; the selection handler later ignores that label.
                TextInput = (aoiGeometry != null) ? MdimRasterResources.AOIDefined : ""
            };

            // The command can run only while an AOI geometry is set, and
            // updateCanExecuteOnPropertyChanged re-checks that condition when properties change.
            CommandInfo resetAOICmdInfo = new CommandInfo(
                                                new RelayCommand(() => OnClearAOI(),
                                                    () => (Settings.AOIGeometry != null),
                                                    updateCanExecuteOnPropertyChanged: true,
                                                    supportsAsync: true),
                                                MdimRasterResources.ResetAOI,
                                                MdimRasterResources.ResetAOIDesc,
                                                Application.Current.Resources["GenericReset16"] as System.Windows.Media.ImageSource,
                                                "_resetAOI",
                                                "");
            Settings.ClearAOICmdInfo = resetAOICmdInfo;
        }

        private void OnClearAOI()
        {
            if (Settings.AOIGeometry != null)
            {
                // clear the AOI Geometry and reset the combobox text
                Settings.AOIGeometry = null;
                Settings.AOIPickerVM.TextInput = "";
            }
        }

        private async void OnFeatureLayerListSelectionChanged(object o, string s)
        {
            // Null input, blank text, or the AOIDefined label returns early, so the current AOI is
            // kept.
            if ((o == null) || ((o is string name) && ((string.IsNullOrWhiteSpace(name)) || (name == MdimRasterResources.AOIDefined))))
            {
                return;
            }

            FeatureLayer layer = o as FeatureLayer;
            if (layer == null)
                return;

            // Feature class and cursor access run inside QueuedTask.Run, as ArcGIS Pro requires
            // for core data calls.
            await QueuedTask.Run(() =>
            {
                try
                {
                    using var featureClass = layer.GetFeatureClass();
                    using var selCount = layer.GetSelection();
                    List<Geometry> geometries = new();
                    SpatialReference sref = null;

                    // When the layer has a selection, only the selected features are read;
                    // otherwise the whole feature class is scanned.
                    using (RowCursor cursor = (selCount?.GetCount() > 0) ? selCount.Search() : featureClass.Search())
                    {
                        while (cursor.MoveNext())
                        {
                            if (cursor.Current is Feature feature)
                            {
                                var geom = feature.GetShape();
                                if (geom != null)
                                {
                                    geometries.Add(geom);
                                    // The spatial reference comes from the first non-null shape,
                                    // and the bag builder uses it.
                                    sref ??= geom.SpatialReference;
                                }
                            }
                        }
                    }

                    using (var builder = new GeometryBagBuilder(sref))
                    {
                        builder.AddGeometries(geometries);
                        // Settings.AOIGeometry is assigned only after every shape is read, so an
                        // exception in the loop leaves the earlier AOI unchanged.
                        Settings.AOIGeometry = builder.ToGeometry();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are passed to the shared handler inside the task, because this async
                    // void method has no caller that could catch them.
                    DataSourcesRasterUtils.ProcessException("MultidimensionalExtentViewModel", "OnFeatureLayerListSelectionChanged", ex);
                }
            });
        }

        private void PopulateDimensions(string dimensionName, CIMRasterDimensionalDefinition dimDef)
        {
            if (string.IsNullOrEmpty(dimensionName) || (dimDef == null) || (_mdimInfoHelper == null))
                return;

            var minValues = dimDef.MinimumValues;
            var maxValues = dimDef.MaximumValues;
            // The counts must be equal and at most two each, or the method returns without
            // changing anything.
            int minValuesCount = minValues.Length;
            int maxValuesCount = maxValues.Length;

            // If dimDef is not for an irregularly spaced dimension, then the min/max values
            // are restricted in the following cases:
            //     * A regularly spaced dimension can have only a single min or max value.
            //     * A regularly spaced dimension can have only a single min and a single max value.
            //     * A farmework region can have a different min and max in one or more dimensions.
            //     * Any other combination of min and max values is not valid.

            if ((minValuesCount != maxValuesCount) || (minValuesCount > 2) || (maxValuesCount > 2))
                return;

            // The dimension name is compared without regard to case, so any casing of StdTime
            // selects the time setup rather than the Z setup.
            bool isTimeDim = (string.Compare(dimensionName, "StdTime", true) == 0);

            // Query the union of regularly spaced and irregularly spaced dimension values within selected variables
            IEnumerable<DimensionValue> timeValues = _mdimInfoHelper.GetUnionOfAllDimensionValues(GetSelectedVariables(), dimensionName);
            // Despite its name, this is true whenever each array holds exactly one value, whether
            // or not the values are equal.
            bool isMinMaxSame = (minValuesCount == 1) && (maxValuesCount == 1);
            DimensionValue sDimValue = null;
            DimensionValue eDimValue = null;

            // Find a proper dimension value if the dimension is irregularly spaced
            if (timeValues != null && (timeValues.FirstOrDefault()?.HasInterval == true))
            {
                // Single needs exactly one interval whose minimum equals the first minimum value,
                // and likewise for the maximum.
                sDimValue = timeValues.Single(val => val.MinDbl == minValues[0]);
                eDimValue = timeValues.Single(val => val.MaxDbl == maxValues[0]);
            }
            // If the dimension is regularly spaced or not returned from querying multidimensional mosaic
            else if (isMinMaxSame)
            {
                // For example, min [5] and max [5] give one start value (5,5) and no end value.
                // Min [10] and max [20] give a start of (10,10) and an end of (20,20).
                if (minValues[0] == maxValues[0])
                {
                    //the dimension hasn't any stretch
                    sDimValue = new DimensionValue(minValues[0], maxValues[0], isTimeDim);
                }
                else
                {
                    sDimValue = new DimensionValue(minValues[0], minValues[0], isTimeDim);
                    eDimValue = new DimensionValue(maxValues[0], maxValues[0], isTimeDim);
                }
            }

            if (sDimValue == null)
            {
                // With two minimum and two maximum values and no interval data, neither branch
                // runs, so a placeholder start value built from empty strings is used.
                sDimValue = new DimensionValue("", "", isTimeDim);
            }

            if (isTimeDim)
            {
                // Whether an end value exists decides how the start list is built and whether the
                // end control is used.
                SetupStartTime(sDimValue, eDimValue != null);
                SetupEndTime(eDimValue != null, sDimValue, eDimValue);
            }
            else
            {
                SetupStartZ(sDimValue, eDimValue != null);
                SetupEndZ(eDimValue != null, sDimValue, eDimValue);
            }
        }

        private void SetupStartTime(DimensionValue startTime, bool hasEndTime)
        {
            if (Settings == null)
                return;

            if (_mdimInfoHelper == null)
                return;

            // All time layers are included only when there is no end time.
            IEnumerable<DimensionValue> startTimeValues = _mdimInfoHelper.GetUnionOfAllDimensionValues(GetSelectedVariables(), "StdTime", includeAllTimeLayers: !hasEndTime);

            Settings.StartTimeValues = startTimeValues;

            // An "all" start value paired with an end time is replaced by the first listed time,
            // so the range gets a real lower bound.
            if ((startTime?.IsAll == true) && hasEndTime)
            {
                Settings.SelectedStartTime = startTimeValues?.FirstOrDefault();
            }
            else
            {
                // A null start value falls back to the first available time, or stays null when
                // the list is null or empty.
                Settings.SelectedStartTime = startTime ?? startTimeValues?.FirstOrDefault();
            }
        }
    }
}
