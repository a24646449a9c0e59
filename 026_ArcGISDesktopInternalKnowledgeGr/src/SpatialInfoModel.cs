using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The spatial setting of a load table entity: whether it gets a geometry, of which type, into which
  /// property, from a geometry column or from coordinate columns, and how geometries merge. A setting that
  /// creates geometry needs its columns; a column missing from the current table is kept, flagged.
  /// </summary>
  public class SpatialInfoModel : PropertyChangedBase, ISupportProvenanceInfo
  {
    private EntityInfoModel _entity;
    private SupportedMitaDorType _geometryType;
    private SpatialFormat _format;
    private string _propertyName;
    private bool _createSpatial = true;
    private bool _canCreateSpatial = true;
    private bool _canEditGeometry;
    private bool _canEditFormat;
    private bool _use4Merge;
    private bool _combineGeometries;
    private bool _interpretAsLongitudeLatitude;
    private ObservableCollection<ProvenanceInfoModel> _provenances = new ObservableCollection<ProvenanceInfoModel>();

    public SpatialInfoModel(CIMWorkspaceConnection dataConnection)
    {
      DataConnection = dataConnection;
      ImportColumns.CollectionChanged += (s, e) => NotifyValidation();
    }

    public CIMWorkspaceConnection DataConnection { get; }

    public EntityInfoModel Entity
    {
      get => _entity;
      set
      {
        SetProperty(ref _entity, value);
        NotifyPropertyChanged(nameof(TypeName));
        NotifyPropertyChanged(nameof(DetailedTypeName));
      }
    }

    public SupportedMitaDorType GeometryType
    {
      get => _geometryType;
      set { SetProperty(ref _geometryType, value); NotifyValidation(); }
    }

    public SpatialFormat Format
    {
      get => _format;
      set { SetProperty(ref _format, value); NotifyValidation(); }
    }

    public string PropertyName
    {
      get => _propertyName;
      set => SetProperty(ref _propertyName, value);
    }

    /// <summary>The columns the geometry is read from: one geometry column, or the coordinate columns in order.</summary>
    public ObservableCollection<ImportColumnInfoModel> ImportColumns { get; } = new ObservableCollection<ImportColumnInfoModel>();

    public bool CreateSpatial
    {
      get => _createSpatial;
      set { SetProperty(ref _createSpatial, value); NotifyValidation(); }
    }

    public bool CanCreateSpatial
    {
      get => _canCreateSpatial;
      set => SetProperty(ref _canCreateSpatial, value);
    }

    public bool CanEditGeometry
    {
      get => _canEditGeometry;
      set => SetProperty(ref _canEditGeometry, value);
    }

    public bool CanEditFormat
    {
      get => _canEditFormat;
      set => SetProperty(ref _canEditFormat, value);
    }

    public bool Use4Merge
    {
      get => _use4Merge;
      set => SetProperty(ref _use4Merge, value);
    }

    public bool CombineGeometries
    {
      get => _combineGeometries;
      set => SetProperty(ref _combineGeometries, value);
    }

    public bool InterpretAsLongitudeLatitude
    {
      get => _interpretAsLongitudeLatitude;
      set => SetProperty(ref _interpretAsLongitudeLatitude, value);
    }

    /// <summary>
    /// A setting that creates geometry in a format needs a geometry type and its columns: one for a geometry
    /// column, at least two for coordinates.
    /// </summary>
    /// The load table also marks a setting in error (with its message) when its columns are taken away.
    public bool HasError
    {
      get => _hasError || _createSpatial && _format != SpatialFormat.None
        && (_geometryType == SupportedMitaDorType.None || ImportColumns.Count == 0
            || _format == SpatialFormat.Coordinates && ImportColumns.Count < 2);
      set { _hasError = value; NotifyPropertyChanged(nameof(HasError)); }
    }

    private bool _hasError;
    private string _errorMessage;

    public string ErrorMessage
    {
      get => _errorMessage;
      set => SetProperty(ref _errorMessage, value);
    }

    /// <summary>A column of the saved setting that the current table lacks.</summary>
    public bool HasWarning => _createSpatial && ImportColumns.Any(column => column.IsInvalid);

    public string TypeName => _entity?.NameFormatted ?? string.Empty;

    public string DetailedTypeName => _entity?.DetailedNameFormatted ?? string.Empty;

    public ObservableCollection<ProvenanceInfoModel> Provenances
    {
      get => _provenances;
      set
      {
        _provenances = value;
        NotifyPropertyChanged(nameof(Provenances));
      }
    }

    public string ProvenanceNames => string.Join(", ", _provenances.Where(prov => !prov.IsPlaceholder).Select(prov => prov.SourceFormatted));

    public void RefreshProvenanceNames()
    {
      NotifyPropertyChanged(nameof(ProvenanceNames));
    }

    private void NotifyValidation()
    {
      NotifyPropertyChanged(nameof(HasError));
      NotifyPropertyChanged(nameof(HasWarning));
    }
  }
}
