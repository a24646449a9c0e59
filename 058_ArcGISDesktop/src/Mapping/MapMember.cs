using System;
using System.Linq;
using System.Linq.Expressions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A member of a map: a layer, a standalone table or an elevation surface. The engine owns the
  /// member; this object keeps the copy of its properties that the engine hands over in a
  /// property set when the member is created and each time one of them changes.
  /// </summary>
  public abstract partial class MapMember : PropertyChangedBase
  {
    /// <summary>The connection status the engine last reported for the member's data.</summary>
    protected internal ConnectionStatus _connectionStatus = ConnectionStatus.Connected;

    private string _name;
    private string _uri;
    private int _id = -1;
    private int _projectID = -1;
    private CIMDataConnection _dataConnection;

    internal MapMember() { }

    /// <summary>The member's name, as shown in the contents pane.</summary>
    public string Name
    {
      get => _name;
      internal set => SetProperty(ref _name, value, nameof(Name));
    }

    /// <summary>The member's URI, unique within its project.</summary>
    public string URI
    {
      get => _uri;
      internal set => SetProperty(ref _uri, value, nameof(URI));
    }

    /// <summary>The map that holds the member.</summary>
    public Map Map { get; internal set; }

    /// <summary>Whether the member's data source could be opened.</summary>
    public ConnectionStatus ConnectionStatus => _connectionStatus;

    /// <summary>Whether metadata can be read and written for the member.</summary>
    public virtual bool SupportsMetadata => true;

    internal int ID
    {
      get => _id;
      set => _id = value;
    }

    internal int ProjectID
    {
      get => _projectID;
      set => _projectID = value;
    }

    internal CIMDataConnection DataConnection
    {
      get => _dataConnection;
      set => _dataConnection = value;
    }

    /// <summary>
    /// The connection to the member's data source, or null for a member without one (a group
    /// layer, a graphics layer).
    /// </summary>
    public CIMDataConnection GetDataConnection() => _dataConnection;

    /// <summary>
    /// The table the engine opened for the member (joins and the layer's settings applied), or
    /// null when the member has no table.
    /// </summary>
    internal Table GetTableFromEngine()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IntPtr handle = MappingModule.Current.MapAuthoringService.GetTableHandle(ProjectID, URI);
      return global::ArcGIS.Core.Internal.Interop.CreateWrapperOnDataHandle<Table>(handle);
    }

    /// <summary>
    /// The rows of the member's table that are selected in its map: the engine's selected object
    /// IDs of the member, made a selection on the member's table. Null when the member has no table.
    /// </summary>
    internal Selection GetSelectionFromEngine()
    {
      Table table = GetTableFromEngine();
      if (table == null)
        return null;
      long[] objectIDs = GetSelectedIDsFromEngine();
      if (objectIDs == null || objectIDs.Length == 0)
        return table.Select(null, ArcGIS.Core.Data.SelectionType.ObjectID, SelectionOption.Empty);
      return table.Select(new QueryFilter { ObjectIDs = objectIDs }, ArcGIS.Core.Data.SelectionType.ObjectID, SelectionOption.Normal);
    }

    /// <summary>The engine's selected object IDs of the member in its map (null when none is selected).</summary>
    internal long[] GetSelectedIDsFromEngine()
    {
      long[] objectIDs = null;
      RunInQuerySession((service, session) =>
      {
        int count = service.GetLayerSelectionCount(session, ID);
        objectIDs = count > 0 ? service.GetSelectedIDs(session, ID, 0, count) : null;
      });
      return objectIDs;
    }

    /// <summary>Selects exactly these object IDs of the member in its map (the engine takes their count followed by them).</summary>
    internal void SetSelectedIDsInEngine(long[] objectIDs) =>
      RunInQuerySession((service, session) => service.SetLayerSelection(session, ID, new long[] { objectIDs?.Length ?? 0 }.Concat(objectIDs ?? Array.Empty<long>()).ToArray(), false));

    /// <summary>How the member shows each of its fields, as the engine's field infos hold it.</summary>
    internal System.Collections.Generic.List<FieldDescription> GetFieldDescriptionsFromEngine(bool isTable)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IFieldInfoInterop[] fieldInfos;
      if (isTable)
        fieldInfos = MappingModule.Current.MapAuthoringService.QueryStandaloneTableFieldInfo(ProjectID, URI);
      else
      {
        FieldFilter filter = default;
        fieldInfos = MappingModule.Current.MapAuthoringService.QueryLayerFieldInfo(ProjectID, URI, ref filter, out _);
      }
      return (fieldInfos ?? Array.Empty<IFieldInfoInterop>())
        .Select(info => new FieldDescription(info.GetFieldXML(), info.GetCIMFieldDescriptionXML())).ToList();
    }

    /// <summary>Clears the member's selection in its map.</summary>
    internal void ClearSelectionInEngine() =>
      RunInQuerySession((service, session) => service.ClearSelectionEx(session, ID));

    private protected void RunInQuerySession(Action<INativeMapQueryService, int> action)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      INativeMapQueryService service = MappingModule.Current.MapQueryService;
      int session = service.OpenQuerySession(ProjectID, Map?.URI);
      try
      {
        action(service, session);
      }
      finally
      {
        service.CloseQuerySession(session);
      }
    }

    /// <summary>
    /// Opens the dataset that the member's standard data connection names, in the geodatabase its
    /// workspace connection string points at (a database path or a service URL); null when the
    /// member has no such connection.
    /// </summary>
    internal T OpenDatasetOfDataConnection<T>() where T : Dataset => OpenDatasetOfDataConnection<T>(GetDataConnection());

    /// <summary>The dataset that a standard data connection names (as above); null for any other connection.</summary>
    internal static T OpenDatasetOfDataConnection<T>(CIMDataConnection dataConnection) where T : Dataset
    {
      if (dataConnection is not CIMStandardDataConnection connection || string.IsNullOrEmpty(connection.Dataset))
        return null;
      string database = null, url = null;
      foreach (string pair in (connection.WorkspaceConnectionString ?? string.Empty).Split(';'))
      {
        int equals = pair.IndexOf('=');
        if (equals <= 0)
          continue;
        string key = pair.Substring(0, equals).Trim();
        if (key.Equals("DATABASE", StringComparison.OrdinalIgnoreCase))
          database = pair.Substring(equals + 1).Trim();
        else if (key.Equals("URL", StringComparison.OrdinalIgnoreCase))
          url = pair.Substring(equals + 1).Trim();
      }
      Datastore datastore;
      if (!string.IsNullOrEmpty(database))
        datastore = SharedInternalGeodatabaseUtil.CreateDatastore(GeodatabaseUtil.OpenDatastore(database));
      else if (!string.IsNullOrEmpty(url))
        datastore = new Geodatabase(new ServiceConnectionProperties(new Uri(url)));
      else
        return null;
      return (datastore as Geodatabase)?.OpenDataset<T>(connection.Dataset);
    }

    /// <summary>
    /// Takes the member's properties from the engine's property set. When <paramref name="creating"/>
    /// is false an existing member is being brought up to date and every change is announced.
    /// </summary>
    protected internal virtual void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      TrySetProperty(properties, LayerProperty.URI, ref _uri, !creating, () => URI);
      TrySetProperty(properties, LayerProperty.Name, ref _name, !creating, () => Name);
      TrySetProperty(properties, LayerProperty.ID, ref _id, false);
      TrySetProperty(properties, LayerProperty.ProjectID, ref _projectID, false);
      KeepInternalProperties(properties);
      if (properties != null && properties.ContainsKey(LayerProperty.ConnectionStatus))
        SyncProperty(LayerProperty.ConnectionStatus, properties.GetValue(LayerProperty.ConnectionStatus));
      if (managedProperties != null && managedProperties.Properties.TryGetValue(LayerProperty.DataConnection, out object connection))
        _dataConnection = ToDataConnection(connection);
      else if (properties != null && properties.ContainsKey(LayerProperty.DataConnection))
        _dataConnection = ToDataConnection(properties.GetValue(LayerProperty.DataConnection));
    }

    /// <summary>
    /// Elevation surfaces are not layers: the map builds them from its CIM definition.
    /// </summary>
    protected internal virtual void InitializeAsElevationSurface(CIMMapElevationSurface elevationSurface, Map map, string[] invalidElevationSourceIDs)
    {
      Map = map;
      _name = elevationSurface.Name;
      _uri = elevationSurface.MapElevationID;
      _connectionStatus = ConnectionStatus.Connected;
    }

    /// <summary>An elevation surface's new name, as its rename operation set it in the map's definition.</summary>
    internal void SetElevationSurfaceName(string name) => Name = name;

    /// <summary>Whether the member takes the property from the engine.</summary>
    protected internal virtual bool CanSetProperty(LayerProperty prop)
    {
      switch (prop)
      {
        case LayerProperty.Name:
        case LayerProperty.ConnectionStatus:
        case LayerProperty.DataConnection:
          return true;
      }
      return false;
    }

    /// <summary>Applies a property the engine reports as changed.</summary>
    protected internal virtual void SyncProperty(LayerProperty prop, object value)
    {
      switch (prop)
      {
        case LayerProperty.Name:
          Name = value as string;
          break;
        case LayerProperty.URI:
          URI = value as string;
          break;
        case LayerProperty.ConnectionStatus:
          if (value != null)
          {
            var wasStatus = _connectionStatus;
            _connectionStatus = value is ConnectionStatus status ? status : (ConnectionStatus)Convert.ToInt32(value);
            NotifyPropertyChanged(nameof(ConnectionStatus));
            if (wasStatus != ConnectionStatus.Connected && _connectionStatus == ConnectionStatus.Connected)
              ArcGIS.Desktop.Mapping.Events.MapMemberConnectionStatusReconnectedEvent.Publish(new ArcGIS.Desktop.Mapping.Events.MapMemberConnectionStatusReconnectedEventArgs(this));
          }
          break;
        case LayerProperty.DataConnection:
          _dataConnection = ToDataConnection(value);
          break;
        default:
          KeepInternalProperty(prop, value);
          break;
      }
    }

    /// <summary>Reads back a property for the engine.</summary>
    protected internal virtual object GetProperty(LayerProperty prop)
    {
      switch (prop)
      {
        case LayerProperty.URI:
          return _uri;
        case LayerProperty.ID:
          return _id;
        case LayerProperty.Name:
          return _name;
        case LayerProperty.ProjectID:
          return _projectID;
        case LayerProperty.ConnectionStatus:
          return _connectionStatus;
        case LayerProperty.DataConnection:
          return _dataConnection;
      }
      return _internalProperties.TryGetValue(prop, out object value) ? value : null;
    }

    /// <summary>
    /// Copies a property from the set into <paramref name="field"/> when the set holds it with a
    /// value of the field's type (a number or flag of another width is converted, a number is
    /// taken as an enumeration's value). Returns whether it did; with <paramref name="notify"/> the change
    /// is announced under the property the expression names (or the property's own name).
    /// </summary>
    protected bool TrySetProperty<T>(ILayerPropertySet properties, LayerProperty prop, ref T field, bool notify, Expression<Func<T>> propertyExpression = null)
    {
      if (properties == null || !properties.ContainsKey(prop))
        return false;
      object value = properties.GetValue(prop);
      if (value is T typed)
        field = typed;
      else if (value != null && value.GetType().IsPrimitive && typeof(T).IsPrimitive)
        field = (T)Convert.ChangeType(value, typeof(T));
      else if (value != null && typeof(T).IsEnum)
        field = (T)Enum.ToObject(typeof(T), value);
      else
        return false;
      if (notify)
      {
        if (propertyExpression != null)
          NotifyPropertyChanged(propertyExpression);
        else
          NotifyPropertyChanged(prop.ToString());
      }
      return true;
    }

    /// <summary>
    /// As the overload above; with <paramref name="fireAny"/> a change is also announced as a
    /// change of any property (an empty property name).
    /// </summary>
    protected bool TrySetProperty<T>(ILayerPropertySet properties, LayerProperty prop, ref T field, bool notify, Expression<Func<T>> propertyExpression, bool fireAny)
    {
      if (!TrySetProperty(properties, prop, ref field, notify, propertyExpression))
        return false;
      if (notify && fireAny)
        NotifyPropertyChanged(string.Empty);
      return true;
    }

    private static CIMDataConnection ToDataConnection(object value)
    {
      if (value is CIMDataConnection connection)
        return connection;
      if (value is string json && json.TrimStart().StartsWith("{"))
        return CIMObject.FromJson(json) as CIMDataConnection;
      return null;
    }

    public override string ToString() => _name ?? base.ToString();
  }
}
