using System.Collections.Generic;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
  /// <summary>The spectral viewer chart's data as the chart page reads it (JSON): one series of points a profile, its type and label.</summary>
  internal class SpectralViewerChartData
  {
    public List<string> seriesType { get; set; } = new List<string>();
    public List<List<SpectralViewerChartSeriesData>> series { get; set; } = new List<List<SpectralViewerChartSeriesData>>();
    public List<string> multiSeriesLabels { get; set; } = new List<string>();
  }

  /// <summary>A profile's point: wavelength and value (null for a bad band, a gap in the line).</summary>
  internal class SpectralViewerChartSeriesData
  {
    public double x { get; set; }
    public double? y { get; set; }
  }

  /// <summary>The profiles' metadata kept in the CIM chart (CIMChart.MetaData).</summary>
  internal class SpectralViewerCIMChartMetaData
  {
    public List<SpectralViewerCIMChartProfileMetaData> series { get; set; } = new List<SpectralViewerCIMChartProfileMetaData>();
  }

  /// <summary>A profile's sample ID, name and colour in the CIM chart's metadata, and its overlay graphic.</summary>
  internal class SpectralViewerCIMChartProfileMetaData
  {
    public string uid { get; set; }
    public string series_name { get; set; }
    public string series_color_fill { get; set; }
    [JsonIgnore]
    public CIMRGBColor SeriesCIMRGBColor { get; set; }
    public int? GraphicId { get; set; }
  }

  /// <summary>The profiles' drawing styles handed to the chart page with the data.</summary>
  internal class SpectralViewerChartMetaData
  {
    public List<SpectralViewerChartProfileMetaData> series { get; set; } = new List<SpectralViewerChartProfileMetaData>();
  }

  internal class SpectralViewerChartProfileMetaData
  {
    public string series_color_fill { get; set; }
    public string series_color_stroke { get; set; }
  }

  /// <summary>The spectral viewer's chart series: a spectral profile series with its wavelength units and RGB handles.</summary>
  internal class ChartSpectralViewerSeries : CIMChartSpectralProfileSeries
  {
    public string WavelengthUnits { get; set; }
    public bool ShowRGBHandles { get; set; }
  }
}
