/*
 * Checks that band statistics are read from a nested property set. Each entry whose value is
 * itself a property set is read as a band, in order, and other entries are skipped. A text summary
 * comes back alongside the bands. A small list-backed INativePropertySet implementation lets the
 * test build that nested input directly.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class BandStatsTests
  {
    /// <summary>
    /// Entries are kept in insertion order in a list, so duplicate keys are allowed. Add,
    /// AddKeyValue and SetValue all append. GetValue returns the first match, or null when the key
    /// is absent. RemoveKey drops every match.
    /// </summary>
    private class PropertySet : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _items = new();
      /// <summary>
      /// Returns this so that Add calls can be chained.
      /// </summary>
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      public void SetValue(string key, object value) => Add(key, value);
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    // Job: the image information pane reads each band's statistics to find the image's maximum value.
    [Fact]
    public void EachBandsStatisticsAreReadAndOtherEntriesSkipped()
    {
      // Band_1 mixes an int, a numeric string and a double. Count is a plain int placed between
      // the two bands. Band_2 has only Max.
      var info = new PropertySet()
        .Add("Band_1", new PropertySet().Add("Min", 0).Add("Max", "2047.5").Add("Mean", 300.0))
        .Add("Count", 2)
        .Add("Band_2", new PropertySet().Add("Max", 255));

      var (bands, text) = DataSourceRasterHelper.PopulateBandStats(info);

      Assert.Equal(new[] { "Band_1", "Band_2" }, bands.Select(b => b.Name));
      Assert.Equal(new[] { 2047.5, 255.0 }, bands.Select(b => b.Max));
      // Band_2 has no Mean entry, so its Mean is expected to be 0.
      Assert.Equal(0, bands[1].Mean);
      // One non-empty text line per band is expected: two bands give two lines, and Count adds
      // none.
      Assert.Equal(2, text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Length);
    }
  }
}
