using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Swaps the map's CIM definition for one with its elevation surfaces changed (sources removed or
  /// reordered); undoing hands back the definition from before. The map's surfaces follow, and the
  /// surfaces and sources named are announced as changed.
  /// </summary>
  internal class UpdateMapDefinitionForElevationSurfaceOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly CIMMap _before;
    protected readonly CIMMap _after;
    private readonly string[] _surfaceIDs;
    private readonly string[] _sourceIDs;
    private readonly string _name;

    public UpdateMapDefinitionForElevationSurfaceOperation(CIMMap before, CIMMap after, string[] surfaceIDs, string[] sourceIDs, string name)
    {
      _before = before;
      _after = after;
      _surfaceIDs = surfaceIDs;
      _sourceIDs = sourceIDs;
      _name = name;
    }

    public override string Name => _name;

    public override string Category => OperationsRes.CategoryMapping;

    protected override Task DoAsync() => Apply(_after, true);

    protected override Task RedoAsync() => Apply(_after, true);

    protected override Task UndoAsync() => Apply(_before, true);

    /// <summary>Hands the engine the definition (unless it holds it already) and brings the map's surfaces in line with it.</summary>
    protected Task Apply(CIMMap definition, bool setDefinition)
    {
      return QueuedTask.Run(() =>
      {
        var map = MappingModule.Current.FindMap(definition.URI);
        if (map == null)
          return;
        if (setDefinition)
          map.SetDefinition(definition);
        map.SyncElevationSurfaces(definition);
        ElevationSourcePropertyChangedEvent.Publish(new ElevationSourcePropertyChangedEventArgs(_surfaceIDs, _sourceIDs, map, ElevationSurfaceProperty.Any, null));
      });
    }
  }

  /// <summary>
  /// Records elevation sources the engine has already put into surfaces (added, moved or pasted):
  /// doing it changes nothing more, undoing hands back the definition from before, redoing the one after.
  /// </summary>
  internal class PostFactoInsertElevationSourcesOperation : UpdateMapDefinitionForElevationSurfaceOperation
  {
    public PostFactoInsertElevationSourcesOperation(CIMMap before, CIMMap after, string[] surfaceIDs, string[] sourceIDs, string name)
      : base(before, after, surfaceIDs, sourceIDs, name)
    {
    }

    protected override Task DoAsync() => Apply(_after, false);
  }

  /// <summary>
  /// Sets one property (name, visibility, data connection as XML) of elevation sources, a value
  /// each (the last value serves the rest); undoing sets back the values they had.
  /// </summary>
  internal class UpdateElevationSourcePropertyOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly ElevationSource[] _sources;
    private readonly ElevationSurfaceProperty _property;
    private readonly object[] _values;
    private readonly object[] _oldValues;
    private readonly string _name;

    public UpdateElevationSourcePropertyOperation(Map map, ElevationSource[] sources, ElevationSurfaceProperty property, object[] values)
    {
      _map = map;
      _sources = sources;
      _property = property;
      _values = values;
      // The data connection is read back as a CIM object but set as its XML.
      _oldValues = sources.Select(s => s.GetElevationProperty(property) is CIMObject cim ? XmlUtil.SerializeCartoXObject(cim) : s.GetElevationProperty(property)).ToArray();
      string sourceName = sources.FirstOrDefault()?.Name;
      _name = property switch
      {
        ElevationSurfaceProperty.Visibility => string.Format(values.FirstOrDefault() is true ? OperationsRes.MakeLayerVisible : OperationsRes.MakeLayerInvisible, sourceName),
        ElevationSurfaceProperty.DataConnection => string.Format(OperationsRes.UpdateElevationSourceDataConnection, sourceName),
        _ => string.Format(OperationsRes.RenameElevationSource, sourceName),
      };
    }

    public override string Name => _name;

    public override string Category => OperationsRes.CategoryMapping;

    protected override Task DoAsync() => Apply(_values);

    protected override Task RedoAsync() => Apply(_values);

    protected override Task UndoAsync() => Apply(_oldValues);

    private Task Apply(object[] values)
    {
      return QueuedTask.Run(() =>
      {
        var definition = _map.GetDefinition();
        for (int i = 0; i < _sources.Length; i++)
        {
          object value = values[System.Math.Min(i, values.Length - 1)];
          var cim = definition?.ElevationSurfaces?.Where(s => s.MapElevationID == _sources[i].Parent.MapElevationSurfaceID)
            .SelectMany(s => s.BaseSources ?? new CIMElevationSource[0]).FirstOrDefault(s => s.ElevationSourceID == _sources[i].ElevationSourceID);
          if (cim == null)
            continue;
          if (_property == ElevationSurfaceProperty.Name)
            cim.Name = value.ToString();
          else if (_property == ElevationSurfaceProperty.Visibility)
            cim.Visibility = (bool)value;
          else if (_property == ElevationSurfaceProperty.DataConnection)
            cim.DataConnection = XmlUtil.DeserializeCIMObject(value.ToString()) as CIMDataConnection;
          _sources[i].UpdateProperty(value, _property);
        }
        if (definition != null)
          _map.SetDefinition(definition);
        ElevationSourcePropertyChangedEvent.Publish(new ElevationSourcePropertyChangedEventArgs(_sources.Select(s => s.Parent.MapElevationSurfaceID).ToArray(),
          _sources.Select(s => s.ElevationSourceID).ToArray(), _map, _property, null));
      });
    }
  }

  /// <summary>
  /// Sets one property of elevation surfaces (name, expanded, vertical exaggeration, color as XML,
  /// shading, TIN shading as a flag for flat), a value each (the last value serves the rest);
  /// undoing sets back the values they had.
  /// </summary>
  internal class UpdateElevationSurfacePropertyOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly ElevationSurface[] _surfaces;
    private readonly ElevationSurfaceProperty _property;
    private readonly object[] _values;
    private readonly object[] _oldValues;

    public UpdateElevationSurfacePropertyOperation(Map map, string mapURI, ElevationSurface[] surfaces, ElevationSurfaceProperty property, object[] values)
    {
      _map = map;
      _surfaces = surfaces;
      _property = property;
      _values = values;
      _oldValues = surfaces.Select(s => s.GetElevationProperty(property)).ToArray();
    }

    public override string Name => _property == ElevationSurfaceProperty.Name ? string.Format(OperationsRes.RenameElevationSurface, _surfaces.FirstOrDefault()?.Name)
      : _surfaces.Length == 1 ? string.Format(OperationsRes.UpdateSingleElevationSurfaceProperties, _surfaces[0].Name) : OperationsRes.UpdateElevationSurfaceProperties;

    public override string Category => OperationsRes.CategoryMapping;

    protected override Task DoAsync() => Apply(_values);

    protected override Task RedoAsync() => Apply(_values);

    protected override Task UndoAsync() => Apply(_oldValues);

    private Task Apply(object[] values)
    {
      return QueuedTask.Run(() =>
      {
        var definition = _map.GetDefinition();
        for (int i = 0; i < _surfaces.Length; i++)
        {
          object value = values[System.Math.Min(i, values.Length - 1)];
          var cim = definition?.ElevationSurfaces?.FirstOrDefault(s => s.MapElevationID == _surfaces[i].MapElevationSurfaceID);
          if (cim == null)
            continue;
          switch (_property)
          {
            case ElevationSurfaceProperty.Name: cim.Name = value.ToString(); break;
            case ElevationSurfaceProperty.Expanded: cim.Expanded = (bool)value; break;
            case ElevationSurfaceProperty.VerticalExaggeration: cim.VerticalExaggeration = (double)value; break;
            case ElevationSurfaceProperty.SurfaceColor: cim.Color = value == null ? null : XmlUtil.DeserializeCIMObject(value.ToString()) as CIMColor; break;
            case ElevationSurfaceProperty.EnableSurfaceShading: cim.EnableSurfaceShading = (bool)value; break;
            case ElevationSurfaceProperty.SurfaceTINShadingMode: cim.SurfaceTINShadingMode = (bool)value ? SurfaceTINShadingMode.Flat : SurfaceTINShadingMode.Smooth; break;
          }
          _surfaces[i].UpdateProperty(value, _property);
        }
        if (definition != null)
          _map.SetDefinition(definition);
        ElevationSurfacesPropertyChangedEvent.Publish(new ElevationSurfacesPropertyChangedEventArgs(_surfaces.Select(s => s.MapElevationSurfaceID).ToArray(), _map, _property));
      });
    }
  }
}
