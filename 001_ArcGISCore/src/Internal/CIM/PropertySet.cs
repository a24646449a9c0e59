using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A property set in the schema's XML form: keys with values, a value being a plain value, an
  /// array of strings or another property set.
  /// </summary>
  public class PropertySet
  {
    /// <summary>The properties, in order.</summary>
    public PropertySetProperty[] PropertyArray { get; set; }

    /// <summary>The values by key; a key that stands twice keeps its first value.</summary>
    public Dictionary<string, object> ToDictionary()
    {
      var result = new Dictionary<string, object>();
      foreach (var property in PropertyArray ?? Enumerable.Empty<PropertySetProperty>())
      {
        if (property?.Key != null)
          result.TryAdd(property.Key, property.Value);
      }
      return result;
    }

    /// <summary>A property set of these values by key, in the dictionary's order (the reverse of <see cref="ToDictionary"/>).</summary>
    public static PropertySet ToPropertySet(IDictionary<string, object> values) =>
      new PropertySet { PropertyArray = (values ?? new Dictionary<string, object>()).Select(pair => new PropertySetProperty { Key = pair.Key, Value = pair.Value }).ToArray() };
  }

  /// <summary>A key of a property set and its value.</summary>
  [XmlInclude(typeof(PropertySet))]
  [XmlInclude(typeof(string[]))]
  public class PropertySetProperty
  {
    /// <summary>The key.</summary>
    public string Key { get; set; }

    /// <summary>The value.</summary>
    public object Value { get; set; }
  }
}
