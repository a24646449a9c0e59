using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Charts
{
  internal partial class ScatterPlotDataViewModel
  {
    /// <summary>The series grid's swatch: a fill of the series' marker colour (none without a marker).</summary>
    internal CIMSymbol GetCIMSymbol(CIMChartSeries series)
    {
      var color = (series as CIMChartScatterSeries)?.MarkerSymbolProperties?.Color;
      return color == null ? null : SymbolUtil.DefaultPolygonSymbol(color);
    }

    /// <summary>
    /// The colour type that the layer's renderer gives the series (as many as the grid has rows
    /// with a value, at least one), split by the category field.
    /// </summary>
    private Task<Tuple<ChartColorType, bool>> GetColorType()
    {
      int nSeries = SeriesInfoCollection.Count(si => si.Value != "");
      return ChartUtils.GetColorType_Scatter(SelectedMapMember, Math.Max(nSeries, 1), _categorySelectedItem.FieldName);
    }

    /// <summary>
    /// Colours match the layer when its renderer gives them; each series then takes one colour
    /// from it, or, when the renderer varies the colour inside a series, the swatches are mixed.
    /// </summary>
    private async Task UpdateColorsFromLayer()
    {
      var colorType = await GetColorType();
      IsColorMatch = colorType.Item1 == ChartColorType.ColorMatch;
      SeriesColorsFromLayer = IsColorMatch && colorType.Item2;
      MixedColorSwatches = IsColorMatch && !colorType.Item2;
    }
  }
}
