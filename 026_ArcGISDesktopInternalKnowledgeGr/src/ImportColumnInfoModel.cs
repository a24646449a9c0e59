using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A column of the table being loaded: its name as shown, its field in the table, whether an entity,
  /// relationship or property uses it, and whether it is a geometry column. A column that a saved setting
  /// names and the table lacks is kept as an invalid one.
  /// </summary>
  public class ImportColumnInfoModel : PropertyChangedBase
  {
    private string _name;
    private Field _fieldInfo;
    private bool _isUsed;
    private bool _isInvalid;

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    /// <summary>The column's name in the table; none for an invalid column.</summary>
    public string OriginalName => _fieldInfo?.Name;

    public Field FieldInfo
    {
      get => _fieldInfo;
      set
      {
        SetProperty(ref _fieldInfo, value);
        NotifyPropertyChanged(nameof(OriginalName));
        NotifyPropertyChanged(nameof(IsSpatialColumn));
        NotifyPropertyChanged(nameof(UnderlyingFieldType));
      }
    }

    /// <summary>The column's field type as a graph property type (the codes are the same).</summary>
    public SupportedEsriFieldType UnderlyingFieldType => (SupportedEsriFieldType)(int)(_fieldInfo?.Type ?? ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString);

    public bool IsSpatialColumn => _fieldInfo?.Type == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGeometry;

    public bool IsUsed
    {
      get => _isUsed;
      set => SetProperty(ref _isUsed, value);
    }

    public bool IsInvalid
    {
      get => _isInvalid;
      set => SetProperty(ref _isInvalid, value);
    }

    public override string ToString() => _name ?? string.Empty;
  }
}
