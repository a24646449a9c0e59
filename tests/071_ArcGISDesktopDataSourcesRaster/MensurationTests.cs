/*
 * These tests cover two parts of the mensuration logic. One test asks MensurationManager whether
 * the point tool can measure height. The other builds two measurement results, each keeping its
 * length and linear unit in a list-backed property set. It passes them to the results view model's
 * multi-segment routine and checks the count of per-segment properties and the formatted total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.Mensuration;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class MensurationTests
  {
    // Only the three height tools can measure height; another tool is refused without asking the engine.
    [Fact]
    public async System.Threading.Tasks.Task APointToolCannotMeasureHeight()
    {
      // The point tool's id is enough for a false answer.
      Assert.False(await MensurationManager.CanMeasureHeightAsync("esri_datasourcesraster_measurePointTool"));
    }

    // A distance measurement's row lists each segment and totals their lengths in the first segment's unit.
    [Fact]
    public void ADistanceMeasurementTotalsItsSegments()
    {
      // Two segments of 1.5 and 2.25 Meters, so the expected total is 3.75 Meters.
      var segments = new IMeasurementResultInterop[] { new Segment(1.5, "Meters"), new Segment(2.25, "Meters") };

      MeasurementResultsViewModel.CreateMultiSegmentMeasurementProperties(segments, out var properties, out string total);

      Assert.Equal(2, properties.Count);
      // The expected text uses the same three-decimal format under the current culture, so it
      // reads "3.750 Meters" with the culture's decimal separator.
      Assert.Equal(string.Format("{0:0.000} Meters", 3.75), total);
    }

    /// <summary>
    /// AddKeyValue appends without checking, so a key can repeat. SetValue first removes every pair
    /// with the key. GetValue of a missing key gives the default pair's value, null.
    /// </summary>
    private sealed class Properties : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _pairs = new List<KeyValuePair<string, object>>();
      public int Count() => _pairs.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _pairs[p].Key; value = _pairs[p].Value; }
      public object GetValue(string Key) => _pairs.FirstOrDefault(p => p.Key == Key).Value;
      public bool ContainsKey(string key) => _pairs.Any(p => p.Key == key);
      public void AddKeyValue(string key, object value) => _pairs.Add(new KeyValuePair<string, object>(key, value));
      public void SetValue(string key, object value) { RemoveKey(key); AddKeyValue(key, value); }
      public void RemoveKey(string key) => _pairs.RemoveAll(p => p.Key == key);
    }

    /// <summary>
    /// Only GetMeasurementProperties carries data. Every other member returns a fixed empty, zero
    /// or default value, and the method is always distance and angle.
    /// </summary>
    private sealed class Segment : IMeasurementResultInterop
    {
      private readonly Properties _properties = new Properties();
      public Segment(double measurement, string unit)
      {
        // These two keys hold the values the total in this test is built from.
        _properties.AddKeyValue("Measurement", measurement);
        _properties.AddKeyValue("LinearUnit", unit);
      }
      public INativePropertySet GetMeasurementProperties() => _properties;
      public int GetOID() => 1;
      public mitaDorType GetGeometryType() => default;
      public string GetMapURI() => "";
      public string GetImageID() => "";
      public void SetName(string name) { }
      public string GetName() => "";
      public void SetDescription(string desc) { }
      public string GetDescription() => "";
      public long GetTicks() => 0;
      public string GetSourceURL() => "";
      public string GetMeasurementDisplayText() => "";
      public esriMensurationOperation GetMeasurementMethod() => esriMensurationOperation.esriMensurationDistanceAndAngle;
    }
  }
}
