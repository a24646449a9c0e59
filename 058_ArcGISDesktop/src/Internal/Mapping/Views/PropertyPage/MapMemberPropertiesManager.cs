/*
 * Keeps, for a list of map members, editable copies and original snapshots of their CIM
 * definitions and metadata XML, so a properties dialog can edit them, apply or commit the edits,
 * or write the snapshots back. InitializeAsync loads everything on the queued worker thread:
 * definitions arrive as BenCode payloads, their XML strings become the originals, and deserialized
 * copies become the working set. Subtype group tables also load the definitions of their member
 * tables. Pages change the working set through the Update methods and the sticky dirty flags.
 * ApplyAsync and CommitAsync then write either through an operation on the active map or directly.
 * The dictionaries are keyed by map member, and one static lock shared by every manager guards
 * them. LinkChartPropertiesManager supplies the link-chart operations and service calls that the
 * base class invokes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage
{
  /// <summary>
  /// Link-chart binding of the manager: the base class drives loading and committing and calls
  /// these overrides for the operations and the link chart service.
  /// </summary>
  public class LinkChartPropertiesManager : MapMemberPropertiesManager<LinkChart>
  {
    public LinkChartPropertiesManager(List<LinkChart> linkCharts)
      : base(linkCharts)
    {
    }

    /// <summary>
    /// CommitAsync runs this operation on the active map's operation manager.
    /// </summary>
    internal override Operation CreateOKButtonOperation()
    {
      int projectID = Project.Current.GetID();
      return new UpdateLinkChartPropertiesOperation(projectID, this);
    }

    /// <summary>
    /// ApplyAsync runs this operation on the active map's operation manager.
    /// </summary>
    internal override Operation CreateApplyButtonOperation()
    {
      int projectID = Project.Current.GetID();
      return new ApplyLinkChartPropertiesOperation(projectID, this);
    }

    internal override ICIMPayload[] QueryMapMemberDefinitions(int projectID, string[] mapMemberPaths, CIMPayloadFormat format)
    {
      // Map URIs are taken from MapMembers in list order, independently of the mapMemberPaths
      // argument.
      string[] projectPaths = MapMembers.Select(p => p.Map.URI).ToArray();
      ILinkChartService service = ServiceManager.Find<ILinkChartService>();
      return service.QueryLinkChartDefinitions(projectID, projectPaths, mapMemberPaths, format);
    }

    internal override System.Threading.Tasks.Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, string[] mapMemberXMLs, Progressor progressor)
    {
      // Converts the XML strings to payloads on the worker thread and writes them under the
      // current project's ID.
      return QueuedTask.Run(() =>
      {
        MappingModule.Current.LinkChartService.UpdateLinkChartDefinitions(
          Project.Current.GetID(), mapPaths, mapMemberPaths, MappingModule.MakePayloads(mapMemberXMLs));
      });
    }

    internal override System.Threading.Tasks.Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, CIMDefinition[] mapMemberXMLs, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        // One BenCode payload per definition; payloads[i] is written to mapMemberPaths[i] in map
        // mapPaths[i].
        ICIMPayload[] payloads = new ICIMPayload[mapMemberXMLs.GetLength(0)];
        for (int i = 0; i < mapMemberXMLs.GetLength(0); i++)
        {
          payloads[i] = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(mapMemberXMLs[i], CIMPayloadFormat.BenCode);
        }
        MappingModule.Current.LinkChartService.UpdateLinkChartDefinitions(
          Project.Current.GetID(), mapPaths, mapMemberPaths, payloads);
      });
    }
  }

  /// <summary>
  /// Generic over the map member type. Derived classes provide the query, update and operation
  /// factories that the load and commit paths below call.
  /// </summary>
  public abstract class MapMemberPropertiesManager<T> : PropertyChangedBase
    where T : MapMember
  {
    /// <summary>
    /// Static, so every manager instance, of any T, serializes its dictionary access through this
    /// single lock.
    /// </summary>
    private static object _managerLock = new object();
    /// <summary>
    /// Filled on first use by the ItemInfoService property and reused after that.
    /// </summary>
    private static IItemInfoService _itemInfoService = null;

    #region Private Members

    /// <summary>
    /// Set only after a load completes; InitializeAsync(true) clears it to force a reload.
    /// </summary>
    private bool _initialized;
    private bool _metadataDirty;
    private bool _mapMemberDefinitionDirty;
    private bool _subtypeValueTablesDefinitionDirty;
    private bool _subtypeValueTablesAddedRemovedReordered;
    private string _lastSelectedPageId = string.Empty;
    /// <summary>
    /// A load in progress; concurrent InitializeAsync callers await this same task instead of
    /// starting another.
    /// </summary>
    private Task _initializeTask;

    /// <summary>
    /// Working definitions that pages edit and commits write; the originals beside them are XML
    /// strings used for reverting.
    /// </summary>
    private Dictionary<T, CIMDefinition> _mapMemberDefinitions = new Dictionary<T, CIMDefinition>();
    private Dictionary<T, string> _originalMapMemberDefinitions = new Dictionary<T, string>();
    private Dictionary<T, string> _metadataXMLs = new Dictionary<T, string>();
    private Dictionary<T, string> _originalMetadataXMLs = new Dictionary<T, string>();
    /// <summary>
    /// Keyed by subtype group table; each list holds that group's member table definitions, in the
    /// order of its snapshot.
    /// </summary>
    private Dictionary<T, List<CIMDefinition>> _updatedSubtypeValueTables = new Dictionary<T, List<CIMDefinition>>();
    private Dictionary<T, List<string>> _originalSubtypeValueTables = new Dictionary<T, List<string>>();

    #endregion Private Members

    public MapMemberPropertiesManager(List<T> mapMembers)
    {
      MapMembers = mapMembers;
    }

    ~MapMemberPropertiesManager()
    {

    }

    private static IItemInfoService ItemInfoService
    {
      get
      {
        if (_itemInfoService == null)
        {
          _itemInfoService = ServiceManager.Find<IItemInfoService>();
        }
        return _itemInfoService;
      }
    }

    #region Public Properties

    /// <summary>
    /// Sticky flag: the setter ORs, so once true, assigning false leaves it true (true then false
    /// stays true). Only InitializeAsync, ApplyAsync and CommitAsync clear the backing field
    /// directly.
    /// </summary>
    public bool MetadataModified
    {
      get { return _metadataDirty; }
      set { _metadataDirty = value || _metadataDirty; }
    }

    public bool MapMemberDefinitionModified
    {
      get { return _mapMemberDefinitionDirty; }
      set { _mapMemberDefinitionDirty = value || _mapMemberDefinitionDirty; }
    }

    public bool SubtypeValueTablesDefinitionModified
    {
      get { return _subtypeValueTablesDefinitionDirty; }
      set { _subtypeValueTablesDefinitionDirty = value || _subtypeValueTablesDefinitionDirty; }
    }

    /// <summary>
    /// Sticky like the other flags, so an earlier add, remove or reorder is not lost when a later
    /// update passes false.
    /// </summary>
    public bool SubtypeValueTablesAddRemovedReordered
    {
      get { return _subtypeValueTablesAddedRemovedReordered; }
      set { _subtypeValueTablesAddedRemovedReordered = value || _subtypeValueTablesAddedRemovedReordered; }
    }

    /// <summary>
    /// Page Id of the last selected properties page
    /// </summary>
    public string LastSelectedPageId
    {
      get { return _lastSelectedPageId; }
      set
      {
        // SetProperty stores the value and raises the property-changed notification.
        this.SetProperty(ref _lastSelectedPageId, value, () => LastSelectedPageId);
      }
    }

    /// <summary>
    /// Container (Map and StandaloneTable) that will be used to get the metadata and map member definition
    /// </summary>
    public List<T> MapMembers { get; private set; }
    #endregion Public Properties

    #region Map Member Definition

    /// <summary>
    /// Replaces the whole table list for the container and marks the subtype definitions modified.
    /// </summary>
    internal void SetUpdatedSubtypeValueTables(T container, List<CIMDefinition> updatedSubtypeValues, bool subtypeValueTablesAddRemovedReordered)
    {
      _updatedSubtypeValueTables[container] = updatedSubtypeValues;
      SubtypeValueTablesDefinitionModified = true;
      SubtypeValueTablesAddRemovedReordered = subtypeValueTablesAddRemovedReordered;
    }

    /// <summary>
    /// Re-keys by URI; Dictionary.Add throws if two keys share a URI.
    /// </summary>
    internal Dictionary<string, List<string>> GetAllOriginalSubtypeValueTables()
    {
      var allOriginalSubtypeValueTables = new Dictionary<string, List<string>>();
      foreach (var keyVal in _originalSubtypeValueTables)
      {
        allOriginalSubtypeValueTables.Add(((MapMember)keyVal.Key).URI, keyVal.Value);
      }
      return allOriginalSubtypeValueTables;
    }
    internal Dictionary<string, List<CIMDefinition>> GetAlUpdatedSubtypeValueTables()
    {
      var allUpdatedSubtypeValueTables = new Dictionary<string, List<CIMDefinition>>();
      foreach (var keyVal in _updatedSubtypeValueTables)
      {
        allUpdatedSubtypeValueTables.Add(((MapMember)keyVal.Key).URI, keyVal.Value);
      }
      return allUpdatedSubtypeValueTables;
    }

    /// <summary>
    /// Returns null for a container with no loaded tables, such as a non-group member or a group
    /// whose snapshot was empty.
    /// </summary>
    internal List<string> GetOriginalSubtypeValueTables(T container)
    {
      if (!_originalSubtypeValueTables.ContainsKey(container))
        return null;
      return _originalSubtypeValueTables[container];
    }
    internal List<CIMDefinition> GetUpdatedSubtypeValueTables(T container)
    {
      if (!_updatedSubtypeValueTables.ContainsKey(container))
        return null;
      return _updatedSubtypeValueTables[container];
    }

    /// <summary>
    /// The async lambda becomes an async void Action, so the invoker cannot await it. After
    /// applying, it reloads so that the applied state becomes the new original snapshot.
    /// </summary>
    public System.Action GetApplyAction()
    {
      return async () =>
      {
        if (MapMemberDefinitionModified)
        {
          await ApplyAsync();
          await InitializeAsync(true);
        }
      };
    }

    /// <summary>
    /// With onApply, every state field is reset, so the load below re-queries everything and
    /// replaces the snapshots.
    /// </summary>
    public async Task InitializeAsync(bool onApply = false)
    {
      if (onApply)
      {
        _initialized = false;
        _initializeTask = null;
        _mapMemberDefinitionDirty = false;
        _metadataDirty = false;
      }

      if (_initialized)
      {
        await Task.FromResult(0);
        return;
      }

      // Only the first caller creates the load; later callers fall through to await the same task.
      if (_initializeTask == null)
      {
        _initializeTask = QueuedTask.Run(() =>
        {
          lock (_managerLock)
          {
            // Clearing happens inside the lock, so readers of the getters never see a partly
            // cleared set.
            if (onApply)
            {
              _mapMemberDefinitions.Clear();
              _originalMapMemberDefinitions.Clear();
              _metadataXMLs.Clear();
              _originalMetadataXMLs.Clear();
              _updatedSubtypeValueTables.Clear();
              _originalSubtypeValueTables.Clear();
            }

            // payloads[i] is read as the definition of MapMembers[i], so the query must return
            // results in path order.
            string[] mapMemberPaths = MapMember.GetMapMemberPaths(MapMembers);
            ICIMPayload[] payloads = QueryMapMemberDefinitions(
              Project.Current.GetID(), mapMemberPaths, CIMPayloadFormat.BenCode);
            // Any failure while loading definitions stops the loop and is passed on to the caller,
            // so the manager is not marked initialized.
            try
            {
              //Store the definitions
              for (int i = 0; i < MapMembers.Count; i++)
              {
                var mapMember = MapMembers[i];

                CIMDefinition mapMemberDefinition = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMDefinition>(payloads[i]);
                // Existing entries are kept, so a load without onApply never overwrites edited
                // copies.
                if (!_mapMemberDefinitions.ContainsKey(mapMember))
                {
                  _mapMemberDefinitions.Add(mapMember, mapMemberDefinition);
                }

                if (!_originalMapMemberDefinitions.ContainsKey(mapMember))
                {
                  _originalMapMemberDefinitions.Add(mapMember, payloads[i].GetXMLString());
                }
                if (mapMember is SubtypeGroupTable)
                {
                  // The cast goes through object because T cannot be cast straight to
                  // SubtypeGroupTable.
                  var subtypeGroupTable = (SubtypeGroupTable)(object)mapMember;
                  var subtypeTableMembers = subtypeGroupTable.GetSnapshot().Select(x => x.URI);
                  //get the SubtypeValueTables as CIMStrings and CIMDefinitions
                  if (subtypeTableMembers != null && subtypeTableMembers.Count() > 0)
                  {
                    // The same BenCode payloads feed both the original XML strings and the
                    // deserialized working copies.
                    var subtypeValueTablePayloads = QueryMapMemberDefinitions(
                      Project.Current.GetID(), subtypeTableMembers.ToArray(), CIMPayloadFormat.BenCode);
                    //CIMStringsCollection
                    _originalSubtypeValueTables.Add(mapMember, subtypeValueTablePayloads.Select(x => x.GetXMLString()).ToList());
                    //CIMDefinitions
                    QueryMapMemberDefinitions(
                     Project.Current.GetID(), subtypeTableMembers.ToArray(), CIMPayloadFormat.JSON);
                    var updatedSubtypeTableDefs = subtypeValueTablePayloads.Select(
                      x => MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMDefinition>(x));
                    _updatedSubtypeValueTables.Add(mapMember,
                      updatedSubtypeTableDefs.ToList());
                  }
                }
                // A member whose metadata read fails gets no metadata entry, and loading continues
                // with the next member.
                try
                {
                  // The non-source metadata is stored as both the working copy and the original.
                  string metadataXML = ItemInfoService.GetMapMemberMetadata(Project.Current.GetID(), mapMember.URI,
                    false);

                  if (!_metadataXMLs.ContainsKey(mapMember))
                  {
                    _metadataXMLs.Add(mapMember, metadataXML);
                  }
                  if (!_originalMetadataXMLs.ContainsKey(mapMember))
                  {
                    _originalMetadataXMLs.Add(mapMember, metadataXML);
                  }
                }
                catch
                {
                }
              }
            }
            catch
            {
              throw;
            }
          }
        });
      }

      // Loading counts as a clean state, so both dirty flags are cleared through their fields; the
      // sticky setters cannot clear them.
      await _initializeTask;
      _initializeTask = null;
      _initialized = true;
      _mapMemberDefinitionDirty = false;
      _metadataDirty = false;
    }

    /// <summary>
    /// Returns the stored object itself, or null if the member was not loaded; changes made to it
    /// are what the commit writes.
    /// </summary>
    public CIMDefinition GetMapMemberDefinitionToModify(T mapMember)
    {
      CIMDefinition result;
      lock (_managerLock)
      {
        _mapMemberDefinitions.TryGetValue(mapMember, out result);
      }
      return result;
    }

    /// <summary>
    /// Commits pair these values by position with the MapMembers paths, so entries must be loaded
    /// in MapMembers order.
    /// </summary>
    public CIMDefinition[] GetMapMemberDefinitionsToModify()
    {
      lock (_managerLock)
      {
        return _mapMemberDefinitions.Values.ToArray();
      }
    }

    public string[] GetOriginalMapMemberDefinitions()
    {
      lock (_managerLock)
      {
        return _originalMapMemberDefinitions.Values.ToArray();
      }
    }

    /// <summary>
    /// Members that were never loaded are ignored; this only replaces existing entries and never
    /// adds one.
    /// </summary>
    public void UpdateMapMemberDefinitionToModify(T mapMember, CIMDefinition updatedMapMemberDefinition)
    {
      lock (_managerLock)
      {
        if (!_mapMemberDefinitions.ContainsKey(mapMember))
          return;
        _mapMemberDefinitions[mapMember] = updatedMapMemberDefinition;
      }
    }
    #endregion Map Member Definition

    #region Metadata

    /// <summary>
    /// Returns the cached working metadata (null if not loaded) from the lock. If bIsFromSource is
    /// set, it reads fresh metadata on the worker thread, outside the lock, without caching it, and
    /// returns an empty string on failure.
    /// </summary>
    public Task<string> GetMetadataToModifyAsync(T mapMember, bool bIsFromSource)
    {
      lock (_managerLock)
      {
        if (!bIsFromSource)
        {
          string metadataXML;
          _metadataXMLs.TryGetValue(mapMember, out metadataXML);

          return Task.FromResult(metadataXML);
        }
      }

      return QueuedTask.Run(() =>
      {
        try
        {
          return ItemInfoService.GetMapMemberMetadata(mapMember.ProjectID, mapMember.URI, bIsFromSource);
        }
        catch
        {
          return string.Empty;
        }
      });
    }

    public string[] GetAllOriginalMetadata()
    {
      lock (_managerLock)
      {
        return _originalMetadataXMLs.Values.ToArray();
      }
    }

    public string[] GetAllMetadataToModify()
    {
      lock (_managerLock)
      {
        return _metadataXMLs.Values.ToArray();
      }
    }

    /// <summary>
    /// Ignored for a member whose metadata was not loaded, for example when its read failed during
    /// initialization.
    /// </summary>
    public void UpdateMetadataToModify(T mapMember, string metadataXML)
    {
      lock (_managerLock)
      {
        if (!_metadataXMLs.ContainsKey(mapMember))
          return;
        _metadataXMLs[mapMember] = metadataXML;
      }
    }

    #endregion Metadata

    #region Critical Methods
    /// <summary>
    /// Does nothing unless definitions are dirty. With an active map view it records the change as
    /// an operation on that map's operation manager; otherwise it writes directly.
    /// </summary>
    public async Task ApplyAsync()
    {
      if (!_mapMemberDefinitionDirty)
        return;

      var mapView = MappingModule.ActiveMapViewInternal;
      if (mapView != null)
      {
        Operation op = CreateApplyButtonOperation();
        await mapView.Map.OperationManager.DoAsync(op);
      }
      else
      {
        await CommitUpdatedMapMemberDefinitionsAsync();
      }

      _mapMemberDefinitionDirty = false;
    }

    public async Task CommitAsync()
    {
      //We want to avoid running the command becuase if 
      //the metadata was modified and check out it would make
      //it look like the map member definition was modified
      //when it was not becuase a new operation is added
      if (!_mapMemberDefinitionDirty)
        return;

      // With an active map view the OK operation records the commit on that map's operation
      // manager; otherwise the working set is written directly.
      var mapView = MappingModule.ActiveMapViewInternal;
      if (mapView != null)
      {
        Operation op = CreateOKButtonOperation();
        await mapView.Map.OperationManager.DoAsync(op);
      }
      else
      {
        await CommitUpdatedMapMemberDefinitionsAsync();
      }

      _mapMemberDefinitionDirty = false;
    }

    /// <summary>
    /// Reverts: writes the original metadata first, then the original definitions, including the
    /// original subtype tables of the group when they were modified.
    /// </summary>
    public async Task CommitOriginalMapMemberDefinitions()
    {
      //Commit original metadatas
      List<string> mapMemberPaths = MapMember.GetMapMemberPaths(MapMembers).ToList();
      string[] metadataXMLs = GetAllOriginalMetadata();
      await CommitMapMemberMetadataAsync(Project.Current.GetID(), mapMemberPaths.ToArray(), metadataXMLs);

      List<string> mapPaths = MapMember.GetMapPaths(MapMembers).ToList();
      List<string> mapMemberXMLs = GetOriginalMapMemberDefinitions().ToList();
      //Check map member type
      var subtypeValueTableGroup = MapMembers.FirstOrDefault(x => x is SubtypeGroupTable);
      // Only the first subtype group table in MapMembers is restructured or extended.
      if (SubtypeValueTablesDefinitionModified && subtypeValueTableGroup != null)
      {
        //Commit original subtypeValues definitions
        if (SubtypeValueTablesAddRemovedReordered)
          await SubtypeValueTablesHelper.AddRemoveReorderSubtypeValueTables(Project.Current.GetID(),
            ((MapMember)subtypeValueTableGroup).URI, GetOriginalSubtypeValueTables(subtypeValueTableGroup));
        await QueuedTask.Run(() =>
        {
          foreach (var keyVal in _originalSubtypeValueTables)
          {
            // Skips groups whose URI is not among the member paths.
            if (!mapMemberPaths.Contains(((MapMember)keyVal.Key).URI))
              continue;

            var container = MapMembers.FirstOrDefault(x => x.URI == ((MapMember)keyVal.Key).URI);
            foreach (var xml in keyVal.Value)
            {
              // Each table gets the group's map path, keeping the three lists aligned by index:
              // two members plus a three-table group give five entries in each.
              mapPaths.Add(((MapMember)container).Map.URI);
              mapMemberPaths.Add(XmlUtil.DeserializeXMLEx<CIMDefinition>(xml, false).URI);
              mapMemberXMLs.Add(xml);
            }
          }
        });
      }
      await CommitMapMemberDefinitionsAsync(Project.Current.GetID(), mapPaths.ToArray(), mapMemberPaths.ToArray(),
        mapMemberXMLs.ToArray());
    }

    /// <summary>
    /// Writes metadata and UseSourceMetadata flags first, then syncs the group definition with its
    /// updated tables, then writes all definitions in one call.
    /// </summary>
    public async Task CommitUpdatedMapMemberDefinitionsAsync()
    {
      try
      {
        List<string> mapMemberPaths = MapMember.GetMapMemberPaths(MapMembers).ToList();
        string[] metadataXMLs = GetAllMetadataToModify();
        List<CIMDefinition> mapMemberDefinitions = GetMapMemberDefinitionsToModify().ToList();
        await CommitMapMemberMetadataAsync(Project.Current.GetID(), mapMemberPaths.ToArray(), metadataXMLs, mapMemberDefinitions.ToArray());

        List<string> mapPaths = MapMember.GetMapPaths(MapMembers).ToList();
        //Check map member type
        var subtypeValueTableGroup = MapMembers.FirstOrDefault(x => x is SubtypeGroupTable);
        if (SubtypeValueTablesDefinitionModified && subtypeValueTableGroup != null)
        {
          //Update SubtypeGroupTable member definition
          var subtypeValueTableGroupDefinition = GetMapMemberDefinitionToModify(subtypeValueTableGroup) as CIMSubtypeGroupTable;
          var updatedSubtypeValueTableDefinitions = GetUpdatedSubtypeValueTables(subtypeValueTableGroup);
          //Update SubtypeValueTables on SubtypeGroupTable
          SubtypeValueTablesHelper.SyncSubtypeValueTableDefinitions(subtypeValueTableGroupDefinition, updatedSubtypeValueTableDefinitions);
          if (SubtypeValueTablesAddRemovedReordered)
            await SubtypeValueTablesHelper.AddRemoveReorderSubtypeValueTables(Project.Current.GetID(),
              ((MapMember)subtypeValueTableGroup).URI, updatedSubtypeValueTableDefinitions);
          // For example, two members plus two updated tables give four paths, four map paths and
          // four definitions, paired by index.
          foreach (var subtypeDefinition in updatedSubtypeValueTableDefinitions)
          {
            mapPaths.Add(((MapMember)subtypeValueTableGroup).Map.URI);
            mapMemberPaths.Add(subtypeDefinition.URI);
            mapMemberDefinitions.Add(subtypeDefinition);
          }
        }

        await CommitMapMemberDefinitionsAsync(Project.Current.GetID(), mapPaths.ToArray(), mapMemberPaths.ToArray(),
          mapMemberDefinitions.ToArray());
      }
      catch
      {
        throw;
      }
    }
    #endregion Critical Methods

    #region Abstract Methods

    internal abstract Operation CreateOKButtonOperation();

    internal abstract Operation CreateApplyButtonOperation();

    internal abstract ICIMPayload[] QueryMapMemberDefinitions(int projectID, string[] mapMemberPaths, CIMPayloadFormat format);

    internal abstract Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, string[] mapMemberXMLs, Progressor progressor);

    internal abstract Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, CIMDefinition[] mapMemberXMLs, Progressor progressor);
    #endregion

    /// <summary>
    ///  Commits the metadata of the map members and publishes the metadata saved event
    /// </summary>
    /// <param name="repository">The repository containing the map member</param>
    /// <param name="mapMemberPaths">An array of map member paths that should have their metadata updated</param>
    /// <returns>A task object</returns>
    public async Task CommitMapMemberMetadataAsync(int repository, string[] mapMemberPaths, string[] metadataXMLs)
    {
      try
      {

        await MapPropertyPageHelpers.CatalogMetadata.UpdateMetadatasAysnc(repository, mapMemberPaths, metadataXMLs,
          Progressor.None);

        //Fire the MetaDataEdited event, necessary if the current UI is still exist and is waiting for a save event
        MetadataEditEvent.Publish(new MetadataEditEventArgs(MetadataEditEventAction.Saved)
        {
          Path = mapMemberPaths.LastOrDefault(),
          Metadata = metadataXMLs.LastOrDefault(),
          IsFromEditor = true,
          Sender = MetadataEditEventArgs.SenderEnum.ClassLayerMetadata
        });
      }
      catch
      {
      }
    }

    /// <summary>
    /// Stores each definition's UseSourceMetadata flag on the worker thread, then commits the
    /// metadata XML. Errors are caught here as well.
    /// </summary>
    public async Task CommitMapMemberMetadataAsync(int repository, string[] mapMemberPaths, string[] metadataXMLs,  CIMDefinition[] mapMemberDefinitions)
    {
      try
      {
        await QueuedTask.Run(() =>
        {
          foreach (var mapMemberDef in mapMemberDefinitions)
          {
            ItemInfoHelper.PutUseSourceMetadata(mapMemberDef.URI, mapMemberDef.UseSourceMetadata);
          }
        });       

        await CommitMapMemberMetadataAsync(repository, mapMemberPaths, metadataXMLs);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Forwards the XML strings to the derived class's update without a progressor.
    /// </summary>
    public async Task CommitMapMemberDefinitionsAsync(int repository, string[] mapPaths, string[] mapMemberPaths, string[] mapMemberXMLs)
    {
      try
      {
        // Failures are passed on to the caller.
        await UpdateMapMemberDefinitionsAsync(repository, mapPaths, mapMemberPaths, mapMemberXMLs, Progressor.None); 
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Forwards the definition objects to the derived class's update without a progressor; any
    /// failure reaches the caller.
    /// </summary>
    public async Task CommitMapMemberDefinitionsAsync(int repository, string[] mapPaths, string[] mapMemberPaths, CIMDefinition[] mapMemberDefinitions)
    {
      try
      {
        await UpdateMapMemberDefinitionsAsync(repository, mapPaths, mapMemberPaths, mapMemberDefinitions, Progressor.None);
      }
      catch
      {
        throw;
      }
    }
  }
}
