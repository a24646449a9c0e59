/*
 * Turns edits made in property pages into undoable operations. At construction, the generic base
 * snapshots the members' map paths, member paths, original definitions and the definitions to
 * modify, all taken from a properties manager. Do asks the manager to commit its updated
 * definitions, while undo and redo write the saved original or updated definitions back through
 * the manager by repository ID and paths. Subclasses per member type only set the two strings that
 * shape the operation name, and the map variant commits through a map properties manager instead.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Writes what the property pages changed in the members' definitions (the sheet's OK); undoing
  /// writes back the definitions the members had when the manager loaded them.
  /// </summary>
  internal class UpdateMapMemberPropertiesOperation<T> : Operation where T : MapMember
  {
    private readonly int _repositoryID;
    private readonly MapMemberPropertiesManager<T> _manager;
    private readonly string _name;
    private readonly string[] _mapPaths;
    private readonly string[] _mapMemberPaths;
    private readonly string[] _originalDefinitions;
    private readonly CIMDefinition[] _updatedDefinitions;

    public UpdateMapMemberPropertiesOperation(int repositoryID, MapMemberPropertiesManager<T> manager)
    {
      _repositoryID = repositoryID;
      _manager = manager;
      // A name is kept only for a single member; with several, Name uses MultipleMapMembers
      // instead.
      _name = manager.MapMembers.Count == 1 ? manager.MapMembers[0].Name : null;
      _mapPaths = MapMember.GetMapPaths(manager.MapMembers);
      _mapMemberPaths = MapMember.GetMapMemberPaths(manager.MapMembers);
      // Both snapshots are taken from the manager here, when the operation is built; redo replays
      // the updated snapshot instead of asking the manager again.
      _originalDefinitions = manager.GetOriginalMapMemberDefinitions();
      _updatedDefinitions = manager.GetMapMemberDefinitionsToModify();
    }

    /// <summary>What the name says when several members change.</summary>
    public string MultipleMapMembers { get; set; }

    /// <summary>The name with {0} for the member's name (or <see cref="MultipleMapMembers"/>).</summary>
    public string MapMemberNameFormat { get; set; }

    /// <summary>
    /// Built on each read, so the strings a subclass sets after the base constructor still apply.
    /// Example: with format "Change {0}" and one member named Roads, the name is "Change Roads".
    /// With no format it is the member's name alone, and with several members and
    /// MultipleMapMembers unset it is empty.
    /// </summary>
    public override string Name => string.Format(MapMemberNameFormat ?? "{0}", _name ?? MultipleMapMembers);

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    /// <summary>
    /// Do commits through the manager's own updated definitions, not _updatedDefinitions; only redo
    /// uses the snapshot.
    /// </summary>
    protected override Task DoAsync() => _manager.CommitUpdatedMapMemberDefinitionsAsync();

    /// <summary>
    /// Undo and redo address members by the saved repository ID and paths, not through the member
    /// objects.
    /// </summary>
    protected override Task UndoAsync() =>
      _manager.CommitMapMemberDefinitionsAsync(_repositoryID, _mapPaths, _mapMemberPaths, _originalDefinitions);

    protected override Task RedoAsync() =>
      _manager.CommitMapMemberDefinitionsAsync(_repositoryID, _mapPaths, _mapMemberPaths, _updatedDefinitions);
  }

  /// <summary>The same writing for the sheet's Apply (the sheet stays open).</summary>
  internal class ApplyMapMemberPropertiesOperation<T> : UpdateMapMemberPropertiesOperation<T> where T : MapMember
  {
    /// <summary>
    /// Adds nothing to the base, so OK and Apply write the same way and differ only by type.
    /// </summary>
    public ApplyMapMemberPropertiesOperation(int repositoryID, MapMemberPropertiesManager<T> manager) : base(repositoryID, manager) { }
  }

  internal class UpdateStandaloneTablePropertiesOperation : UpdateMapMemberPropertiesOperation<StandaloneTable>
  {
    public UpdateStandaloneTablePropertiesOperation(int repositoryID, StandaloneTablePropertiesManager manager) : base(repositoryID, manager)
    {
      MultipleMapMembers = Properties.Resources.MultipleStandaloneTables;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateStandaloneTableProperties;
    }
  }

  internal class UpdateStandaloneVideoPropertiesOperation : UpdateMapMemberPropertiesOperation<StandaloneVideo>
  {
    public UpdateStandaloneVideoPropertiesOperation(int repositoryID, StandaloneVideoPropertiesManager manager) : base(repositoryID, manager)
    {
      MultipleMapMembers = Properties.Resources.MultipleStandaloneVideos;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateStandaloneVideoProperties;
    }
  }

  internal class UpdateLinkChartPropertiesOperation : UpdateMapMemberPropertiesOperation<LinkChart>
  {
    public UpdateLinkChartPropertiesOperation(int repositoryID, LinkChartPropertiesManager manager) : base(repositoryID, manager)
    {
      MultipleMapMembers = Properties.Resources.MultipleLinkCharts;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateLinkChartProperties;
    }
  }

  /// <summary>
  /// Derives from the Apply base rather than from UpdateLinkChartPropertiesOperation, so it sets
  /// the same two strings itself.
  /// </summary>
  internal class ApplyLinkChartPropertiesOperation : ApplyMapMemberPropertiesOperation<LinkChart>
  {
    public ApplyLinkChartPropertiesOperation(int repositoryID, LinkChartPropertiesManager manager) : base(repositoryID, manager)
    {
      MultipleMapMembers = Properties.Resources.MultipleLinkCharts;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateLinkChartProperties;
    }
  }

  internal class UpdateTimelinePropertiesOperation : UpdateMapMemberPropertiesOperation<Timeline>
  {
    public UpdateTimelinePropertiesOperation(int repositoryID, TimelinePropertiesManager manager) : base(repositoryID, manager)
    {
      MultipleMapMembers = Properties.Resources.MultipleTimelines;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateTimelineProperties;
    }
  }

  internal class ApplyTimelinePropertiesOperation : ApplyMapMemberPropertiesOperation<Timeline>
  {
    public ApplyTimelinePropertiesOperation(int repositoryID, TimelinePropertiesManager manager) : base(repositoryID, manager)
    {
      MultipleMapMembers = Properties.Resources.MultipleTimelines;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateTimelineProperties;
    }
  }

  internal class UpdateLayerPropertiesOperation : UpdateMapMemberPropertiesOperation<Layer>
  {
    public UpdateLayerPropertiesOperation(int repositoryID, LayerPropertiesManager manager) : base(repositoryID, manager)
    {
      MultipleMapMembers = Properties.Resources.MultipleLayers;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateLayerProperties;
    }
  }

  internal class ApplyLayerPropertiesOperation : ApplyMapMemberPropertiesOperation<Layer>
  {
    public ApplyLayerPropertiesOperation(int repositoryID, LayerPropertiesManager manager) : base(repositoryID, manager)
    {
      MultipleMapMembers = Properties.Resources.MultipleLayers;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateLayerProperties;
    }
  }

  /// <summary>
  /// Writes what the map property pages changed (the sheet's OK); undoing writes back the maps as
  /// the manager loaded them.
  /// </summary>
  internal class UpdateMapPropertiesOperation : Operation
  {
    private readonly MapPropertiesManager _manager;

    /// <summary>
    /// Keeps no snapshot of its own: do and undo both ask the manager to commit, either the current
    /// or the original map definitions.
    /// </summary>
    public UpdateMapPropertiesOperation(int repositoryID, MapPropertiesManager manager) => _manager = manager;

    /// <summary>
    /// With one map the name uses that map's name, otherwise MultipleMaps; it is worked out when
    /// read, from the manager's current map list.
    /// </summary>
    public override string Name => string.Format(LocalResources.OperationsRes.UpdateMapProperties,
      _manager.Maps.Count == 1 ? _manager.Maps[0].Name : Properties.Resources.MultipleMaps);

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    protected override Task DoAsync() => _manager.CommitMapDefinitionsAsync();

    protected override Task UndoAsync() => _manager.CommitOriginalMapDefinitions();
  }

  /// <summary>The same writing for the sheet's Apply.</summary>
  internal class ApplyMapPropertiesOperation : UpdateMapPropertiesOperation
  {
    /// <summary>
    /// Adds nothing to the base, so Apply writes as OK does.
    /// </summary>
    public ApplyMapPropertiesOperation(int repositoryID, MapPropertiesManager manager) : base(repositoryID, manager) { }
  }
}
