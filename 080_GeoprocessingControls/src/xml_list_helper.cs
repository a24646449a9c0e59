using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  /// <summary>
  /// Reads the lists and ranges of a parameter's value XML: a choice list
  /// (<c>&lt;choice type="list"&gt;&lt;item key="name"&gt;text&lt;/item&gt;...&lt;/choice&gt;</c>, the model's
  /// variables, layers and rasters under their own tags, a "vector" choice holding one list a row)
  /// and a range domain (<c>&lt;domain type="range"&gt;&lt;min&gt;..&lt;/min&gt;&lt;max&gt;..&lt;/max&gt;&lt;/domain&gt;</c>).
  /// </summary>
  internal static class xml_list_helper
  {
    internal enum var_tag_index { item, variable, layer, RaserImage }

    /// <summary>The tags of a choice list's entries, in the order of <see cref="var_tag_index"/>.</summary>
    internal static readonly string[] var_item_tags = { "item", "var_item", "layer_item", "raster_item" };

    /// <summary>The entry that separates the list's items from the model's variables.</summary>
    internal const string separator_key = "----------";

    internal static bool is_list_type(XElement choice) => choice?.Attribute("type")?.Value == "list";

    internal static bool is_vector_type(XElement choice) => choice?.Attribute("type")?.Value == "vector";

    internal static bool is_range_type(XElement domain) => domain?.Attribute("type")?.Value == "range";

    /// <summary>The entries of the list under the tags (the plain items when none are given): the key (the key attribute, else the text) and the text.</summary>
    internal static IEnumerable<KeyValuePair<string, string>> getKeyValueList(XElement choice, string[] tags = null)
    {
      if (choice == null)
        return Enumerable.Empty<KeyValuePair<string, string>>();
      tags ??= new[] { var_item_tags[(int)var_tag_index.item] };
      return choice.Elements()
        .Where(it => tags.Contains(it.Name.LocalName))
        .Select(it => new KeyValuePair<string, string>(it.Attribute("key")?.Value ?? it.Value, it.Value));
    }

    /// <summary>The range's minimum and maximum.</summary>
    internal static T[] getRange<T>(XElement domain) where T : struct
    {
      T read(string name) => (T)Convert.ChangeType(domain.Element(name).Value, typeof(T), CultureInfo.InvariantCulture);
      return new[] { read("min"), read("max") };
    }
  }
}
