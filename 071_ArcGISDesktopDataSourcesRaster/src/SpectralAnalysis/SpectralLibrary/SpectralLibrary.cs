using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary
{
  /// <summary>A spectral library: the sensors (band layouts) and the samples measured with them.</summary>
  internal class SpectralLibrary
  {
    public List<SpecLibSensor> Sensors { get; } = new List<SpecLibSensor>();

    public List<SpecLibSample> Samples { get; } = new List<SpecLibSample>();

    public static SpectralLibrary CreateEmptySpectralLibrary() => new SpectralLibrary();
  }

  /// <summary>A sensor of a library; its characteristics name where it comes from (an embedded library's layer: SpecLibGlobals.c_LayerURI).</summary>
  internal class SpecLibSensor
  {
    public Guid SensorId { get; set; } = Guid.NewGuid();

    public IDictionary<string, object> Characteristics { get; set; }
  }

  /// <summary>A sample of a library: its values a band of its sensor (null: no value), name and display colour.</summary>
  internal class SpecLibSample
  {
    public Guid SampleId { get; private set; }
    public Guid SensorId { get; private set; }
    public string Name { get; private set; }
    public List<double?> Values { get; private set; }
    public IDictionary<string, object> Characteristics { get; private set; }
    public Brush Color { get; private set; }

    /// <summary>A sample of the values; none without a name or any value (a new ID when sampleId is empty).</summary>
    public static bool TryCreate(Guid sensorId, string name, List<double?> values, out SpecLibSample sample,
      IDictionary<string, object> characteristics = null, Guid sampleId = default, Brush color = null)
    {
      sample = null;
      if (string.IsNullOrWhiteSpace(name) || values == null || !values.Any(v => v.HasValue))
        return false;
      sample = new SpecLibSample
      {
        SampleId = sampleId == Guid.Empty ? Guid.NewGuid() : sampleId,
        SensorId = sensorId,
        Name = name,
        Values = values,
        Characteristics = characteristics,
        Color = color
      };
      return true;
    }
  }

  internal static class SpecLibGlobals
  {
    /// <summary>The sensor characteristic that names the layer an embedded library's sensor was read from.</summary>
    public const string c_LayerURI = "LayerURI";
  }
}
