/*
 * Builds a multidimensional extent definition from the control's current settings and applies it
 * to the raster layer most recently selected in the map contents. UpdateMdimExtentDefAsync calls
 * PrepareMdimExtentDef. That method sets the area of interest and, for each supported dimension of
 * each selected variable, asks GetMinMaxDimVals for the chosen range. Time ranges come from the
 * start and end time selections, and the range dimension's from the start and end Z selections.
 * Nothing is cached, so each update rebuilds the whole definition from Settings.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    /// <summary>
    /// ViewModel for the MultidimensionalExtent profile Options control.
    /// </summary>
#pragma warning disable IDE1006 // naming rule violation
    internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
#pragma warning restore IDE1006
    {
        private void GetMinMaxDimVals(string dimName, out double[] minVals, out double[] maxVals)
        {
            minVals = null;
            maxVals = null;

            var minValList = new List<double>();
            var maxValList = new List<double>();

            // endTime also holds the end Z selection when the range dimension matches.
            DimensionValue dimVal = null, endTime = null;
            if (dimName == "StdTime")
            {
                dimVal = Settings.SelectedStartTime as DimensionValue;
                endTime = Settings.SelectedEndTime as DimensionValue;
            }
            // This is checked after the time case, so if the range dimension name were "StdTime",
            // the Z selections would replace the time ones.
            if (dimName == Settings.RangeDimensionName as string)
            {
                dimVal = Settings.SelectedStartZ as DimensionValue;
                endTime = Settings.SelectedEndZ as DimensionValue;
            }
            // A missing or 'all' start selection leaves both outputs null, which the caller reads
            // as no range for this dimension.
            if (dimVal == null || dimVal.IsAll)
                return;

            // Example: a start slice covering 10–20 and an end slice covering 30–40 give min 10
            // and max 40. With no end selection, the result is 10 and 20.
            if (endTime != null)
            {
                minValList.Add(dimVal.MinDbl);
                maxValList.Add(endTime.MaxDbl);
            }
            else
            {
                minValList.Add(dimVal.MinDbl);
                maxValList.Add(dimVal.MaxDbl);
            }

            // Each list holds exactly one value at this point, so the arrays are single-element
            // whenever they are set.
            if (minValList.Count() > 0)
                minVals = minValList.ToArray();
            if (maxValList.Count() > 0)
                maxVals = maxValList.ToArray();
        }

        private CIMRasterMultidimensionalExtentDefinition PrepareMdimExtentDef()
        {
            var result = new CIMRasterMultidimensionalExtentDefinition();

            var aoi = Settings.AOIGeometry as ArcGIS.Core.Geometry.Geometry;
            if (aoi != null)
                result.AreaOfInterest = aoi;

            var timeSliceVal = Settings.SelectedStartTime as DimensionValue;
            var rangeSliceVal = Settings.SelectedStartZ as DimensionValue;

            var selVars = GetSelectedVariables();
            if (selVars != null)
            {
                var subsetDefs = new List<CIMRasterDimensionalDefinition>();

                foreach (var variable in selVars)
                {
                    var dims = _mdimInfoHelper.GetSupportedDimensionNames(variable);
                    if (dims != null)
                    {
                        // "*" replaces the variable name when output is requested without
                        // variables.
                        string isOutput_VarDim = Settings.IsOutputWithoutVariable ? "*" : variable;

                        // A variable gets an entry with no dimension limits only when both
                        // selections are 'all'. A null selection fails this test and falls through
                        // to the per-dimension loop.
                        if (timeSliceVal?.IsAll == true && rangeSliceVal?.IsAll == true)
                            subsetDefs.Add(new CIMRasterDimensionalDefinition() { VariableName = isOutput_VarDim });
                        else
                        {
                            foreach (var dim in dims)
                            {
                                GetMinMaxDimVals(dim, out var minVals, out var maxVals);

                                CIMRasterDimensionalDefinition dimDef = null;
                                if (minVals != null && maxVals != null)
                                {
                                    dimDef = new CIMRasterDimensionalDefinition()
                                    {
                                        VariableName = isOutput_VarDim,
                                        DimensionName = dim,
                                        MinimumValues = minVals,
                                        MaximumValues = maxVals
                                    };
                                }
                                else if (dims.Count() == 1)
                                {
                                    // A variable with a single dimension and no range still gets
                                    // an unrestricted entry. With several dimensions, a dimension
                                    // without a range is skipped.
                                    dimDef = new CIMRasterDimensionalDefinition()
                                    {
                                        VariableName = isOutput_VarDim
                                    };
                                }

                                if (dimDef != null)
                                    subsetDefs.Add(dimDef);
                            }
                        }
                    }
                }

                // SubsetDefinitions stays unset when GetSelectedVariables returns null.
                result.SubsetDefinitions = subsetDefs.ToArray();
            }

            return result;
        }

        private Task UpdateMdimExtentDefAsync()
        {
            IInternalBasicRasterLayer rft = DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer;
            // With no raster layer selected, there is nothing to update, so a completed task is
            // returned.
            if (rft == null)
                return Task.CompletedTask;

            return rft.UpdateMultidimensionalExtentAsync(PrepareMdimExtentDef());
        }
    }
}
