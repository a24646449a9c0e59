/*
 * A list-backed INativePropertySet fake models the nested metadata that the native side hands
 * over. CreateStreamMetadataRecords reads it and returns one record per stream key, with rows for
 * that stream's properties. The test supplies a suffixed video stream key and a top-level
 * duration. Inside the stream it puts a plain value, a nested set and an empty key, to show which
 * of these become records and rows.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.MotionImagery;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class StandaloneVideoMetadataTests
  {
    // A video's metadata as the native side lists it: a property set of its values.
    private class PropertySet : INativePropertySet
    {
      /// <summary>
      /// A list rather than a dictionary, so keys keep their insertion order and duplicates are
      /// allowed.
      /// </summary>
      private readonly List<KeyValuePair<string, object>> _items = new();
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      /// <summary>
      /// A missing key gives the default pair, so its value is null.
      /// </summary>
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      /// <summary>
      /// SetValue appends rather than replaces, so a repeated key leaves two entries and GetValue
      /// returns the first.
      /// </summary>
      public void SetValue(string key, object value) => Add(key, value);
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    // Job: the data source page lists a video's streams, each under its display name with its leaf properties as rows.
    [Fact]
    public void StreamsAreListedUnderTheirDisplayNamesWithTheirLeafProperties()
    {
      var video = new PropertySet()
        .Add(StandaloneVideoConstants.c_VideoStream + "_2", new PropertySet()
          .Add(StandaloneVideoConstants.c_FrameWidth, 1920).Add("Nested", new PropertySet()).Add("", 5))
        .Add(StandaloneVideoConstants.c_Duration, 12.5);

      var streams = DataSourceStandaloneVideoHelper.CreateStreamMetadataRecords(video);

      // The duration sits at the top level and is not a stream, so one record comes back.
      var stream = Assert.Single(streams);
      Assert.Equal(StandaloneVideoResourcesHelper.GetDisplayName(StandaloneVideoConstants.c_VideoStream), stream.StreamName);
      // Of the three entries inside the stream, only the frame width becomes a row; the nested set
      // and the empty key are dropped.
      dynamic row = Assert.Single(stream.StreamInfo);
      // Compared as a tuple so that name and value are checked together, with the value boxed to
      // object to match the row's type.
      Assert.Equal((StandaloneVideoConstants.c_FrameWidth, (object)1920), ((string)row.Name, (object)row.Value));
    }
  }
}
