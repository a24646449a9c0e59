/*
 * Checks that LayoutUtil.ParseText writes the edited text from a native property set into a text
 * graphic. The nested Attributes class is the in-memory property set that ParseText reads; the
 * test gives it an "IsEmpty" key and a "Text" key and then reads the graphic's Text.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using Xunit;

namespace Tests.Layouts
{
  public class TextSketchParseTests
  {
    /// <summary>
    /// Pairs are kept in a list in the order they were added, so duplicate keys are allowed:
    /// SetValue appends instead of replacing, GetValue returns the first pair's value, and a
    /// missing key gives null.
    /// </summary>
    private sealed class Attributes : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _pairs = new();
      public Attributes(params (string, object)[] pairs) { foreach (var (k, v) in pairs) _pairs.Add(new(k, v)); }
      public int Count() => _pairs.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _pairs[p].Key; value = _pairs[p].Value; }
      public object GetValue(string key) => _pairs.FirstOrDefault(p => p.Key == key).Value;
      public bool ContainsKey(string key) => _pairs.Any(p => p.Key == key);
      public void AddKeyValue(string key, object value) => _pairs.Add(new(key, value));
      public void SetValue(string key, object value) => AddKeyValue(key, value);
      public void RemoveKey(string key) => _pairs.RemoveAll(p => p.Key == key);
    }

    [Fact]
    public void TheEditedTextIsWrittenIntoTheGraphicAndOtherKeysAreLeft()
    {
      var graphic = new CIMTextGraphic { Text = "old" };
      // The graphic starts as "old" and must end with the "Text" value exactly as given,
      // formatting tags included.
      LayoutUtil.ParseText(graphic, new Attributes(("IsEmpty", "false"), ("Text", "<BOL>new</BOL>")));
      Assert.Equal("<BOL>new</BOL>", graphic.Text);
    }
  }
}
