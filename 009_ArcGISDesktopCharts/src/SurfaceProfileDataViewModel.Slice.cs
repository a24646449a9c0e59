using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Charts
{
    internal partial class SurfaceProfileDataViewModel
    {
        /// <summary>
        /// Shows, on the layer of the series picked in the chart, the slice that the series profiles.
        /// The selection's first item names the series by its index before the first ':' (as in
        /// "0:12:x:y:wkid"); the slice keeps the layer's active variable and other dimensions and takes
        /// the series' dimension value (Value1) on the page's dimension and its time (Value2).
        /// </summary>
        private async Task ZoomToSlice(string objID_List)
        {
            var item = objID_List.Split(',').FirstOrDefault();
            if (string.IsNullOrEmpty(item) || !int.TryParse(item.Split(':')[0], out int seriesIndex))
                return;
            var series = SeriesCollection.Where(it => !string.IsNullOrEmpty(it.Value)).ElementAtOrDefault(seriesIndex);
            if (series == null || !_layers.TryGetValue(series.Value, out string uri))
                return;
            var layer = GetLayers().FirstOrDefault(it => it.URI == uri) as IInternalBasicRasterLayer;
            if (layer == null || !_activeSliceDef.TryGetValue(uri, out var activeSliceDef) || activeSliceDef == null)
                return;

            var slice = new CIMRasterMultidimensionalDisplayDefinition
            {
                VariableName = activeSliceDef.VariableName,
                TimeValue = activeSliceDef.TimeValue,
                HasRangeDimension = activeSliceDef.HasRangeDimension,
                RangeDimensionName = activeSliceDef.RangeDimensionName,
                RangeDimensionValue = activeSliceDef.RangeDimensionValue,
                AdditionalDimensionValues = activeSliceDef.AdditionalDimensionValues
            };
            var dimension = DimensionList.ElementAtOrDefault(DimensionSelectedIndex);
            if (!string.IsNullOrEmpty(dimension) && dimension != "StdTime" && double.TryParse(series.Value1, out double dimensionValue))
            {
                slice.HasRangeDimension = true;
                slice.RangeDimensionName = dimension;
                slice.RangeDimensionValue = new CIMRange { Min = dimensionValue, Max = dimensionValue };
            }
            if (DateTime.TryParse(series.Value2, out DateTime time))
                slice.TimeValue = new TimeExtent { StartTime = time, EndTime = time };

            await layer.UpdateMultidimensionalDisplayAsync(slice, false, true);
        }
    }
}
