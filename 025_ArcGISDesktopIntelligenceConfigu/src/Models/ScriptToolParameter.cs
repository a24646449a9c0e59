using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// One parameter of a condition's script tool, as the toolbox info script lists it; the value is
  /// what the user entered.
  /// </summary>
  public class ScriptToolParameter : Framework.Contracts.PropertyChangedBase
  {
    private string _value;
    private IEnumerable<Field> _fieldCollection;
    private Layer _selectedLayerItem;

    public string Name { get; set; }

    /// <summary>
    /// Every assignment notifies, the same value included, so that listeners validate the value again.
    /// </summary>
    public string Value
    {
      get => _value;
      set
      {
        _value = value;
        NotifyPropertyChanged();
      }
    }

    public EnumDataType eDataType { get; set; }

    public EnumDirection eDirection { get; set; }

    public EnumParameterType eParameterType { get; set; }

    public string Units { get; set; }

    /// <summary>
    /// The kind of filter of the parameter, for example "ValueList".
    /// </summary>
    public string Filter { get; set; }

    /// <summary>
    /// The filter's values.
    /// </summary>
    public string[] Filters { get; set; }

    /// <summary>
    /// The fields offered for a field parameter: those of the table that its source parameter names.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<Field> FieldCollection
    {
      get => _fieldCollection;
      set => SetProperty(ref _fieldCollection, value);
    }

    /// <summary>
    /// The layer chosen for a feature layer parameter.
    /// </summary>
    [JsonIgnore]
    public Layer SelectedLayerItem
    {
      get => _selectedLayerItem;
      set => SetProperty(ref _selectedLayerItem, value);
    }
  }
}
