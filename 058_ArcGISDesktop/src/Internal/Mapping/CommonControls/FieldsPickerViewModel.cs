using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// What a fields picker lists for its properties: the source's fields of the types shown (hidden ones only when
  /// asked, ignored names left out), each by its name or alias, with the None entry and the additional values before
  /// them (after them with AddAdditionalValuesToEnd).
  /// </summary>
  public class FieldsPickerViewModel : PropertyChangedBase
  {
    private FieldsPickerProperties _properties;
    private IReadOnlyList<FieldDescription> _fields = Array.Empty<FieldDescription>();
    private IReadOnlyList<string> _entries = Array.Empty<string>();

    public FieldsPickerProperties Properties
    {
      get => _properties;
      private set => SetProperty(ref _properties, value);
    }

    /// <summary>The fields listed, in the source's order.</summary>
    public IReadOnlyList<FieldDescription> Fields
    {
      get => _fields;
      private set => SetProperty(ref _fields, value);
    }

    /// <summary>The entries the picker shows.</summary>
    public IReadOnlyList<string> Entries
    {
      get => _entries;
      private set => SetProperty(ref _entries, value);
    }

    /// <summary>Reads the fields of the properties' layer or table (on the worker thread), or takes the fields they give, and lists them.</summary>
    public async Task InitializeAsync(FieldsPickerProperties properties)
    {
      Properties = properties;
      FieldDescription[] all = properties?.Fields ?? (properties?.LayerOrTable is IInternalMapMember member ? await member.GetFieldDescriptions() : null);
      var fields = (all ?? Array.Empty<FieldDescription>()).Where(field =>
        (properties.ShowHiddenFields || field.IsVisible)
        && (properties.FieldNamesToIgnore == null || !properties.FieldNamesToIgnore.Contains(field.Name))
        && (properties.FieldTypesToDisplay == null || properties.FieldTypesToDisplay.Contains((esriFieldType)(int)field.Type))).ToList();
      Fields = fields;

      var names = fields.Select(field => properties.UseFieldAliases && !string.IsNullOrEmpty(field.Alias) ? field.Alias : field.Name);
      var others = new List<string>();
      if (properties != null && properties.ShowNone)
        others.Add(FieldsPickerProperties.NoneString);
      if (properties?.AdditionalValues != null)
        others.AddRange(properties.AdditionalValues);
      Entries = (properties != null && properties.AddAdditionalValuesToEnd ? names.Concat(others) : others.Concat(names)).ToList();
    }
  }
}
