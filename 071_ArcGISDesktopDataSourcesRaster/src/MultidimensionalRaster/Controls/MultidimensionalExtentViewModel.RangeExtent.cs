/*
 * Sets up the range-dimension part of the multidimensional extent settings: whether a range
 * dimension exists, and which start and end Z values are offered and selected. SetupRangeExtent
 * checks the selected variables and the given subsets, then either resets start and end Z or
 * passes the matching subset to PopulateDimensions. SetupEndZ fills the end Z list from the union
 * of the selected variables' values, with startZ passed to the helper. Both methods return early
 * while Settings or the helper is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
    {
        private void SetupEndZ(bool enableEndZ, DimensionValue startZ, DimensionValue endZ)
        {
            if (Settings == null)
                return;
            if (_mdimInfoHelper == null)
                return;

            Settings.EnableEndZ = enableEndZ;
            // With no end value and end Z disabled, both the list and the selection are cleared
            // without querying the helper.
            if (endZ == null && !enableEndZ)
            {
                Settings.EndZValues = null;
                Settings.SelectedEndZ = null;
                return;
            }

            IEnumerable<DimensionValue> endZValues = _mdimInfoHelper.GetUnionOfAllDimensionValues(
                GetSelectedVariables(), Settings.RangeDimensionName as string, startZ, null, false, true);
            Settings.EndZValues = enableEndZ ? endZValues : null;
            // A given endZ is kept; otherwise the last offered value is selected. When end Z is
            // disabled, both the list and the selection become null even though the query ran.
            Settings.SelectedEndZ = enableEndZ ? endZ ?? endZValues?.LastOrDefault() : null;
        }

        private void SetupRangeExtent(CIMRasterDimensionalDefinition[] mdimSubsets)
        {
            if (Settings == null)
                return;
            if (_mdimInfoHelper == null || GetSelectedVariables() == null)
                return;
            // The assignment stores the flag on Settings before it is tested, so HasRangeDimension
            // is updated on both branches.
            if (!(Settings.HasRangeDimension = _mdimInfoHelper.HasAtLeastOnePropertyValue(GetSelectedVariables(), "HasRangeDimension")))
            {
                SetupStartZ(null, false, false);
                SetupEndZ(false, null, null);
                return;
            }

            CIMRasterDimensionalDefinition currentSelectedRangeDimension = mdimSubsets?.Where(
                item => item.DimensionName == Settings.RangeDimensionName)?.FirstOrDefault();
            if (currentSelectedRangeDimension == null)
            {
                SetupStartZ(null, false, true);
                SetupEndZ(false, null, null);
            }
            else
                PopulateDimensions(this, Settings.RangeDimensionName, currentSelectedRangeDimension);
        }
    }
}
