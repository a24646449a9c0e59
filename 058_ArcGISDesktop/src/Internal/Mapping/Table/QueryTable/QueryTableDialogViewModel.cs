using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Table.QueryTable
{
  /// <summary>
  /// The model of the query layer dialog: the query, its source connection, key fields, shape
  /// type, spatial reference and extent of a query layer, and of the materialized view that may
  /// hold its rows. Opened to repair a layer, it starts from the layer's own connection.
  /// </summary>
  internal class QueryTableDialogViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private string _oidFields;
    private mitaDorType _shapeType;
    private double[] _extentValues;

    public QueryTableDialogViewModel(bool isRepair)
    {
      IsRepair = isRepair;
    }

    /// <summary>Whether the dialog repairs an existing query layer.</summary>
    public bool IsRepair { get; }

    public string Name { get; set; }

    /// <summary>The query as written.</summary>
    public string Query { get; set; }

    /// <summary>The query with its bind variables put in, null when it has none.</summary>
    public string RealizedQuery { get; set; }

    /// <summary>The bind variables of the query, as XML.</summary>
    public string BindVariablesXml { get; private set; }

    /// <summary>The connection to the database the query runs on, as XML.</summary>
    public string SourceConnectionXml { get; set; }

    public string MaterializedViewName { get; set; }

    public string MaterializedViewQuery { get; set; }

    public int MaterializedViewExpiration { get; set; }

    /// <summary>The spatial reference id; blank for the default.</summary>
    public string Srid { get; set; }

    public string SpatialReferenceXml { get; set; }

    public bool IsTableBased { get; set; }

    public bool IsCloudDataWarehouse { get; set; }

    /// <summary>Whether the user gives the shape type, spatial reference and extent rather than having them found.</summary>
    public bool? IsUserDefiningSpatialProperties { get; set; }

    public bool HasMValues { get; set; }

    public bool HasZValues { get; set; }

    /// <summary>True when accepted, false when cancelled, null while open.</summary>
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value);
    }

    /// <summary>The key fields, comma separated.</summary>
    public string GetOidFields() => _oidFields;

    public mitaDorType GetSelectedmitaDorType() => _shapeType;

    /// <summary>The extent as x min, y min, x max, y max; null when none is given.</summary>
    public double[] GetExtentValues() => _extentValues;

    /// <summary>Starts from a query layer's connection and the bind variables of its query.</summary>
    public Task InitializeAsync(CIMDataConnection connection, string bindVariablesXml)
    {
      BindVariablesXml = bindVariablesXml;
      if (!(connection is CIMSqlQueryDataConnection sqlConnection))
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        Name = sqlConnection.Dataset;
        Query = sqlConnection.SqlQuery;
        SourceConnectionXml = sqlConnection.WorkspaceConnectionString;
        Srid = sqlConnection.Srid;
        SpatialReferenceXml = sqlConnection.SpatialReference?.ToXml();
        IsTableBased = sqlConnection.IsTableBased;
        MaterializedViewQuery = sqlConnection.MaterializedViewProperties?.MaterializedViewQuery;
        MaterializedViewExpiration = sqlConnection.MaterializedViewProperties?.MaterializedViewExpiration ?? 0;
        _oidFields = sqlConnection.OIDFields;
        _shapeType = sqlConnection.GeometryType;
        var extent = sqlConnection.Extent;
        if (extent != null)
        {
          _extentValues = new[] { extent.XMin, extent.YMin, extent.XMax, extent.YMax };
          HasMValues = extent.HasM;
          HasZValues = extent.HasZ;
        }
      });
    }
  }
}
