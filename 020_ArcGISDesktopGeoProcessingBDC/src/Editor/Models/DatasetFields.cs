using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor.Models
{
  /// <summary>A field of a big data connection dataset, as the fields page edits it.</summary>
  internal class DatasetField : PropertyChangedBase
  {
    private string _name, _type;
    private bool _isVisible, _isNameColumnEnabled = true, _isDatatypeColumnEnabled = true;

    public DatasetField(string name, bool isVisible, string type, string sourceName, string alias, ObservableCollection<DatasetField> fields)
    {
      _name = name; _isVisible = isVisible; _type = type;
    }

    public string Name { get => _name; set => SetProperty(ref _name, value); }
    public string Type { get => _type; set => SetProperty(ref _type, value); }
    public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }
    public bool IsNameColumnEnabled { get => _isNameColumnEnabled; set => SetProperty(ref _isNameColumnEnabled, value); }
    public bool IsDatatypeColumnEnabled { get => _isDatatypeColumnEnabled; set => SetProperty(ref _isDatatypeColumnEnabled, value); }
  }

  /// <summary>A geometry field: the field's name and its format (x, y, z, WKT, ...).</summary>
  internal class GeometryField : PropertyChangedBase
  {
    private string _name, _format;
    public GeometryField(string name, string format, ObservableCollection<DatasetField> fields) { _name = name; _format = format; }
    public string Name { get => _name; set => SetProperty(ref _name, value); }
    public string Format { get => _format; set => SetProperty(ref _format, value); }
  }

  /// <summary>A start or end time field: the field's name and its time format.</summary>
  internal class TimeField : PropertyChangedBase
  {
    private string _name, _format;
    public TimeField(string name, string format, ObservableCollection<DatasetField> fields, string fileFormat) { _name = name; _format = format; }
    public string Name { get => _name; set => SetProperty(ref _name, value); }
    public string Format { get => _format; set => SetProperty(ref _format, value); }
  }
}
