/*
 * Turns a multidimensional info JSON string into display objects for a property page. Each
 * variable becomes a MultidimensionalVariableInfo that holds its attributes as
 * MultidimensionalVariableAttribute items, and all of them are wrapped in a
 * MultidimensionalInfoDisplay. When a handler is given, it is attached to every variable and every
 * attribute, so a variable's EditName or IsInEditMode changes and an attribute's Value changes all
 * reach one place. Both notifying classes raise PropertyChanged only when the stored value really
 * differs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Framework;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Raster
{
  internal static partial class DataSourceRasterHelper
  {
    /// <summary>The variables of a multidimensional info JSON ({"variables":[{"name", "description", "attributes", "colormap"}]})
    /// as items a property page shows; a changed name or attribute value is reported to the handler.</summary>
    internal static object PopulateMultidimensionalInfo(string mdimInfoJSON, PropertyChangedEventHandler attributeChanged, RelayCommand editVariableNameCmd,
      RelayCommand defineColormapCmd, bool showIsActive, bool isEditable, string defaultVariable)
    {
      var variables = new List<object>();
      // A blank string, a missing "variables" key or a non-array value gives null, so the loop
      // runs zero times and an empty collection is returned. Malformed JSON makes JObject.Parse
      // throw out of this method.
      var variablesJO = string.IsNullOrWhiteSpace(mdimInfoJSON) ? null : JObject.Parse(mdimInfoJSON)["variables"] as JArray;
      // Array entries that are not JSON objects are skipped.
      foreach (var variableJO in variablesJO?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
      {
        var name = (string)variableJO["name"];
        // IsDefault uses case-sensitive ordinal equality, so "Temp" does not match a default of
        // "temp". SecondaryValue holds the colormap as JSON text, or "None" when the key is
        // absent.
        var info = new MultidimensionalVariableInfo
        {
          Name = name, OriginalName = name, EditName = name, Description = (string)variableJO["description"],
          SecondaryValue = variableJO["colormap"]?.ToString() ?? "None", ShowIsActive = showIsActive, IsEditable = isEditable,
          IsDefault = string.Equals(name, defaultVariable), EditNameCommand = editVariableNameCmd, DefineColormapCommand = defineColormapCmd
        };
        foreach (var attribute in (variableJO["attributes"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
        {
          // The attribute name is qualified by its variable: attribute "units" of "temp" becomes
          // "temp/units". Object or array values are not JValues, so they become null.
          var attributeInfo = new MultidimensionalVariableAttribute { Name = $"{name}/{attribute.Name}", Value = (attribute.Value as JValue)?.Value, IsEditable = isEditable };
          if (attributeChanged != null)
            attributeInfo.PropertyChanged += attributeChanged;
          info.Attributes.Add(attributeInfo);
        }
        if (attributeChanged != null)
          info.PropertyChanged += attributeChanged;
        variables.Add(info);
      }
      // The caller gets a read-only wrapper over the list.
      return new MultidimensionalInfoDisplay { VariableInfos = variables.AsReadOnly() };
    }

    internal class MultidimensionalInfoDisplay
    {
      public IReadOnlyCollection<object> VariableInfos { get; set; }
    }

    /// <summary>A variable (or one of its attributes, named "variable/attribute") on the page.</summary>
    internal class MultidimensionalVariableInfo : INotifyPropertyChanged
    {
      private string _editName;
      private bool _isInEditMode;
      public event PropertyChangedEventHandler PropertyChanged;
      public string Name { get; set; }
      public string OriginalName { get; set; }
      public string Description { get; set; }
      public object SecondaryValue { get; set; }
      public bool ShowIsActive { get; set; }
      public bool IsEditable { get; set; }
      public bool IsDefault { get; set; }
      public RelayCommand EditNameCommand { get; set; }
      public RelayCommand DefineColormapCommand { get; set; }
      public List<object> Attributes { get; } = new List<object>();
      public string EditName { get => _editName; set => Set(ref _editName, value, nameof(EditName)); }
      public bool IsInEditMode { get => _isInEditMode; set => Set(ref _isInEditMode, value, nameof(IsInEditMode)); }
      /// <summary>The colormap's shown marker; not reported as an attribute value (the colormap itself is kept by the page).</summary>
      public object Value { get; set; }

      private void Set<T>(ref T field, T value, string name)
      {
        // This guard stops a notification when the same value is assigned again.
        if (Equals(field, value))
          return;
        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
      }
    }

    /// <summary>An attribute of a variable, named "variable/attribute"; its changed value is reported.</summary>
    internal class MultidimensionalVariableAttribute : INotifyPropertyChanged
    {
      private object _value;
      public event PropertyChangedEventHandler PropertyChanged;
      public string Name { get; set; }
      public bool IsEditable { get; set; }
      public object Value
      {
        get => _value;
        set { if (Equals(_value, value)) return; _value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))); }
      }
    }
  }
}
