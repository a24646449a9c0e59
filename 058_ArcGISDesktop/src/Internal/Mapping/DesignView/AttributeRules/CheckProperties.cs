using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>A rule's check parameters (the reviewer checks' settings), by key.</summary>
  internal class CheckProperties
  {
    public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();

    public CheckProperties()
    {
    }

    /// <summary>A rule's check parameters kept as text: the XML of a property set (none when it can't be read).</summary>
    public CheckProperties(string checkParametersAsString)
    {
      foreach (var parameter in XmlUtil.DeserializeXML<PropertySet>(checkParametersAsString, false, false)?.ToDictionary() ?? new Dictionary<string, object>())
        Parameters[parameter.Key] = parameter.Value;
    }

    /// <summary>The parameters as a property set (the one the rule's view models load from).</summary>
    public INativePropertySet CheckParametersPropertySet => new ParametersPropertySet(Parameters);

    /// <summary>Takes every key and value of the engine's property set (none when it is null).</summary>
    public void Load(INativePropertySet properties)
    {
      for (int i = 0; i < (properties?.Count() ?? 0); i++)
      {
        properties.GetKeyValue(i, out string key, out object value);
        Parameters[key] = value;
      }
    }

    /// <summary>A property set over the parameters.</summary>
    private sealed class ParametersPropertySet : INativePropertySet
    {
      private readonly Dictionary<string, object> _values;

      public ParametersPropertySet(Dictionary<string, object> values) => _values = values;

      public int Count() => _values.Count;

      public void GetKeyValue(int p, out string key, out object value)
      {
        var pair = System.Linq.Enumerable.ElementAt(_values, p);
        key = pair.Key;
        value = pair.Value;
      }

      public object GetValue(string Key) => _values.TryGetValue(Key, out object value) ? value : null;

      public bool ContainsKey(string key) => _values.ContainsKey(key);

      public void AddKeyValue(string key, object value) => _values[key] = value;

      public void SetValue(string key, object value) => _values[key] = value;

      public void RemoveKey(string key) => _values.Remove(key);
    }
  }
}
