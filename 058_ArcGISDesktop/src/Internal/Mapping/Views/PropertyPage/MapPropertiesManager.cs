/*
 * Holds, for the map property sheet, an editable CIM copy and an original XML snapshot of each
 * map's definition, metadata and default rotation, plus original and updated layer definitions and
 * one update hint shared by all maps. InitializeAsync fills these dictionaries on the queued
 * thread. Pages read and edit the copies through the getters. ApplyAsync or CommitAsync then write
 * the edits, either through an operation on the active view's map or directly through
 * MapPropertyPageHelpers. CommitOriginalMapDefinitions sends the snapshots back and restores the
 * cameras that the last commit turned. Most dictionary reads and writes take one static lock
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage
{
  public class MapPropertiesManager : PropertyChangedBase
  {
    /// <summary>
    /// Static, so this one lock serializes dictionary access across every manager instance.
    /// </summary>
    private static object _managerLock = new object();
    /// <summary>
    /// Filled lazily by ItemInfoService and then reused by every instance.
    /// </summary>
    private static ArcGIS.Desktop.Internal.DesktopService.IItemInfoService _itemInfoService = null;

    /// <summary>
    /// These flags can be raised through MapDefinitionModified and MetadataModified, but only
    /// InitializeAsync, ApplyAsync and CommitAsync lower them.
    /// </summary>
    private bool _mapDefinitionDirty;
    private bool _metadataDirty;
    /// <summary>
    /// Set once InitializeAsync finishes; a later call returns at once unless clearState is passed.
    /// </summary>
    private bool _initialized;

    private List<Map> _maps;
    /// <summary>
    /// Views whose camera heading the last CommitMapDefinitionsAsync changed;
    /// CommitOriginalMapDefinitions uses this list to put those headings back.
    /// </summary>
    private List<MapViewInternal> _originalMapViews;

    /// <summary>
    /// Pending initialization, kept non-null while it runs so that overlapping InitializeAsync
    /// calls await the same work instead of starting another.
    /// </summary>
    private Task _initializeTask;

    /// <summary>
    /// Editable CIM copies keyed by map, paired below with the XML as first read, which is the
    /// state to restore.
    /// </summary>
    private Dictionary<Map, ArcGIS.Core.CIM.CIMMap> _mapDefinitions = new Dictionary<Map, ArcGIS.Core.CIM.CIMMap>();
    private Dictionary<Map, string> _originalMapDefinitions = new Dictionary<Map, string>();

    /// <summary>
    /// Edited metadata XML per map, paired below with the metadata as first read.
    /// </summary>
    private Dictionary<Map, string> _metadataXMLs = new Dictionary<Map, string>();
    private Dictionary<Map, string> _originalMetadataXMLs = new Dictionary<Map, string>();

    /// <summary>
    /// Null until SetOriginalLayerDefinitions or SetUpdatedLayerDefinitions is called; the helpers
    /// skip null layer definitions.
    /// </summary>
    private Dictionary<Layer, string> _originalLayerDefinitions = null;
    private Dictionary<Layer, string> _updatedLayerDefinitions = null;

    /// <summary>
    /// Keyed by map URI rather than by map; holds each map's rotation at initialization, which
    /// commits compare against the edited DefaultRotation to decide whether cameras must turn.
    /// </summary>
    private Dictionary<string, double> _originalMapRotations = new Dictionary<string, double>();

    /// <summary>
    /// One entry per map; the MapUpdateHint setter keeps every index equal.
    /// </summary>
    private List<MapUpdateHint> _mapUpdateHints = new List<MapUpdateHint>();

    /// <summary>
    /// The map list is stored, not copied, so index i of the hint list lines up with Maps[i].
    /// </summary>
    public MapPropertiesManager(List<Map> maps)
    {
      _maps = maps;

      //NOTE: The map update hint can be set once for all maps.
      //One update is persisted to all. Same map update hint
      //is used for all. Any change is applied to all.
      foreach (var map in maps)
      {
        _mapUpdateHints.Add(MapUpdateHint.None);
      }
    }

    ~MapPropertiesManager()
    {

    }

    private string _lastSelectedPageId = String.Empty;

    #region Properties

    public List<Map> Maps
    {
      get { return _maps; }
    }

    public bool MapDefinitionModified
    {
      get { return _mapDefinitionDirty; }
      // Sticky OR: assigning true marks the definition dirty, while assigning false leaves the
      // flag unchanged.
      set { _mapDefinitionDirty = value || _mapDefinitionDirty; }
    }

    public MapUpdateHint MapUpdateHint
    {
      // Reads index 0 only, which is valid because the setter writes every index; with no maps
      // this indexer throws.
      get { return _mapUpdateHints[0]; }
      set
      {
        // A repeated value is ignored, and once the hint is Other it never changes.
        if (value == _mapUpdateHints[0] || _mapUpdateHints[0] == MapUpdateHint.Other)
          return;

        var hint = value;

        // A second, different hint collapses to Other. For example, starting from None, setting A
        // stores A everywhere; setting B after that stores Other.
        if (_mapUpdateHints[0] != MapUpdateHint.None)
          hint = MapUpdateHint.Other;

        //One update is persisted to all. Same map update hint
        //is used for all. Any change is applied to all.
        for (int i = 0; i < _mapUpdateHints.Count; i++)
        {
          _mapUpdateHints[i] = hint;
        }
      }
    }

    public bool MetadataModified
    {
      get { return _metadataDirty; }
      // Same one-way flag as MapDefinitionModified.
      set { _metadataDirty = value || _metadataDirty; }
    }
    #endregion

    public string LastSelectedPageId
    {
      get { return _lastSelectedPageId; }
      set
      {
        // SetProperty stores the id and notifies bindings through PropertyChanged.
        SetProperty(ref _lastSelectedPageId, value,
          () => LastSelectedPageId);
      }
    }

    #region Public Methods

    public async Task InitializeAsync(bool clearState = false)
    {
      // clearState forces a fresh read even after a successful initialization.
      if (clearState)
        _initialized = false;

      if (_initialized)
      {
        await Task.FromResult(0);
        return;
      }

      // Only the first caller builds the task; concurrent callers skip this block and await the
      // same task below.
      if (_initializeTask == null)
      {
        // Resolved on the calling thread before the queued work starts.
        DesktopService._IMapAuthoringService mapAuthoringService = ServiceManager.Find<DesktopService._IMapAuthoringService>();

        _initializeTask = QueuedTask.Run(() =>
        {
          lock (_managerLock)
          { 
            // Clearing also resets the hints to None, so the dictionaries refill from the project
            // below instead of keeping earlier edits.
            if (clearState)
            {
              _mapDefinitions.Clear();
              _originalMapDefinitions.Clear();      
              _metadataXMLs.Clear();
              _originalMetadataXMLs.Clear();
              _originalMapRotations.Clear();
              _mapUpdateHints.Clear();

              foreach (var map in _maps)
              {
                _mapUpdateHints.Add(MapUpdateHint.None);
              }
            }

            string[] mapPaths = MapPropertyPageHelpers.GetMapPaths(_maps);
            // The loop indexes payloads with the same i as _maps, so the payloads are expected in
            // the order of mapPaths.
            DesktopService.ICIMPayload[] payloads = mapAuthoringService.QueryMapDefinitions(Project.Current.GetID(), mapPaths, DesktopService.CIMPayloadFormat.XML);

            for (int i=0; i < _maps.Count; i++)
            {
              //Deserialize the payload
              Map map = _maps[i];
              var cimMap = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<ArcGIS.Core.CIM.CIMMap>(payloads[i]);

              // For a 2D map shown in the active view, the live camera overrides the stored
              // rotation: a heading of 30 becomes a DefaultRotation of -30.
              if (map.DefaultViewingMode != ArcGIS.Core.CIM.MapViewingMode.SceneGlobal && map.DefaultViewingMode != ArcGIS.Core.CIM.MapViewingMode.SceneLocal)
              {
                if (MappingModule.ActiveMapViewInternal != null)
                {
                  if (MappingModule.ActiveMapViewInternal.Map == map)
                  {
                    cimMap.DefaultRotation = MappingModule.ActiveMapViewInternal.Camera.Heading * -1;
                  }
                }
              }

              // Each dictionary is filled only when the map is missing, so a repeat run without
              // clearState keeps the existing edits.
              if (!_mapDefinitions.ContainsKey(map))
                _mapDefinitions.Add(map, cimMap);

              if (!_originalMapDefinitions.ContainsKey(map))
                _originalMapDefinitions.Add(map, payloads[i].GetXMLString());

              // Metadata is fetched twice, once for the editable entry and once for the snapshot,
              // so the two entries start equal but are stored separately.
              if (!_metadataXMLs.ContainsKey(map))
              {
                var metadata = ItemInfoService.GetMetadata(Project.Current.GetID(), map.URI, String.Empty);
                _metadataXMLs.Add(map, metadata.xml);
              }

              if (!_originalMetadataXMLs.ContainsKey(map))
              {
                var metadata = ItemInfoService.GetMetadata(Project.Current.GetID(), map.URI, String.Empty);
                _originalMetadataXMLs.Add(map, metadata.xml);
              }

              // Uses the same rule as above but for every viewing mode: the active view's map
              // records its negated heading, and every other map records its stored
              // DefaultRotation.
              if (!_originalMapRotations.ContainsKey(map.URI))
              {
                if (MappingModule.ActiveMapViewInternal != null)
                {
                  if (MappingModule.ActiveMapViewInternal.Map == map)
                  {
                    _originalMapRotations.Add(map.URI, MappingModule.ActiveMapViewInternal.Camera.Heading * -1);
                  }
                  else
                  {
                    _originalMapRotations.Add(map.URI, cimMap.DefaultRotation);
                  }
                }
                else
                {
                  _originalMapRotations.Add(map.URI, cimMap.DefaultRotation);
                }
              }
            }
          }
        });
      }

      // ensure this.InitializeAsync is not called to concurrently (i.e. fire and forget in fast user clicking)
      await _initializeTask;
      // Clearing the task lets a later clearState call queue a new one; the dirty flags are reset
      // because the freshly read copies match the snapshots.
      _initializeTask = null;
      _initialized = true;

      _mapDefinitionDirty = false;
      _metadataDirty = false;
    }

    public async Task CommitMapDefinitionsAsync()
    {
      // The returned views, the ones whose camera was turned, are kept for
      // CommitOriginalMapDefinitions; the lists are passed in Maps order and the hints as a copy.
      _originalMapViews = await MapPropertyPageHelpers.CommitUpdatedMapDefinitionsAsync(Project.Current.GetID(), 
        _updatedLayerDefinitions, Maps, GetAllMapDefinitionsToModify(), GetAllMetadataToModify(), _originalMapRotations,
        _mapUpdateHints.ToList());
    }

    public async Task CommitOriginalMapDefinitions()
    {
      List<string> mapXMLs = new List<string>();
      List<string> mdXMLs = new List<string>();
      Dictionary<string, double> updatedRotations = new Dictionary<string, double>();

      // Requires InitializeAsync to have completed for each map; a missing entry makes these
      // indexers throw KeyNotFoundException.
      lock (_managerLock)
      {
        for (int i = 0; i < Maps.Count; i++)
        {
          mapXMLs.Add(_originalMapDefinitions[Maps[i]]);
          mdXMLs.Add(_originalMetadataXMLs[Maps[i]]);
          // The edited rotation becomes the updated rotation, so the helper can tell which maps
          // need their camera restored; this call takes the same lock again on the same thread.
          updatedRotations.Add(Maps[i].URI, GetMapDefinitionToModify(Maps[i]).DefaultRotation);
        }
      }

      // Runs outside the lock because it awaits.
      await MapPropertyPageHelpers.CommitOriginalMapDefinitions(Project.Current.GetID(), _originalLayerDefinitions, Maps,
                                                          mapXMLs, mdXMLs, _originalMapViews, 
                                                          _originalMapRotations, updatedRotations,
                                                          _mapUpdateHints.ToList());
    }

    /// <summary>
    /// The result follows Maps order, and maps without an entry are skipped.
    /// </summary>
    public List<ArcGIS.Core.CIM.CIMMap> GetAllMapDefinitionsToModify()
    {
      lock (_managerLock)
      {
        List<ArcGIS.Core.CIM.CIMMap> mapDefs = new List<ArcGIS.Core.CIM.CIMMap>();
        foreach (var map in Maps)
        {
          if (_mapDefinitions.TryGetValue(map, out var mapDef))
            mapDefs.Add(mapDef);
        }
        return mapDefs;
      }
    }

    /// <summary>
    /// Returns the live copy, so a caller's changes go straight into what the next commit writes.
    /// </summary>
    public ArcGIS.Core.CIM.CIMMap GetMapDefinitionToModify(Map map)
    {
      lock (_managerLock)
      {
        ArcGIS.Core.CIM.CIMMap mapDef = null;

        if (_mapDefinitions.TryGetValue(map, out mapDef))
          return mapDef;
        else
          return null;
      }
    }

    public double GetOriginalMapRotation(string mapPath)
    {
      lock (_managerLock)
      {
        double mapRotation = 0.0;
        
        // A map without a stored rotation yields 0.0, because TryGetValue sets the out value to
        // its default.
        _originalMapRotations.TryGetValue(mapPath, out mapRotation);

        return mapRotation;
      }
    }

    public Dictionary<string, double> GetOriginalMapRotations()
    {
      lock (_managerLock)
      {
        // Returns a copy, so callers cannot change the stored snapshot.
        return _originalMapRotations.ToDictionary(x => x.Key, x => x.Value);
      }
    }

    public List<string> GetAllOriginalMapDefinitions()
    {
      lock (_managerLock)
      {
        List<string> xmls = new List<string>();
        foreach (var map in Maps)
        {
          if (_originalMapDefinitions.TryGetValue(map, out var xml))
            xmls.Add(xml);
        }
        return xmls;
      }
    }

    public string GetOriginalMapDefinition(Map map)
    {
      lock (_managerLock)
      {
        string mapDef = null;

        if (_originalMapDefinitions.TryGetValue(map, out mapDef))
          return mapDef;
        else
          return null;
      }
    }

    public List<string> GetAllOriginalMetadata()
    {
      lock (_managerLock)
      {
        List<string> xmls = new List<string>();
        foreach (var map in Maps)
        {
          if (_originalMetadataXMLs.TryGetValue(map, out var xml))
            xmls.Add(xml);
        }
        return xmls;
      }
    }

    public string GetOriginalMetadata(Map map)
    {
      lock (_managerLock)
      {
        string xml = null;

        if (_originalMetadataXMLs.TryGetValue(map, out xml))
          return xml;
        else
          return null;
      }
    }

    public List<string> GetAllMetadataToModify()
    {
      lock(_managerLock)
      {
        List<string> xmls = new List<string>();
        foreach (var map in Maps)
        {
          if (_metadataXMLs.TryGetValue(map, out var xml))
            xmls.Add(xml);
        }
        return xmls;
      }
    }

    public string GetMetadataToModify(Map map)
    {
      lock (_managerLock)
      {
        string xml = null;

        if (_metadataXMLs.TryGetValue(map, out xml))
          return xml;
        else
          return null;
      }
    }

    /// <summary>
    /// Only replaces an existing entry; metadata for a map that was not initialized is ignored.
    /// </summary>
    public void UpdateMetadataToModify(Map map, string metadataXML)
    {
      lock (_managerLock)
      {
        if (_metadataXMLs.ContainsKey(map))
        {
          _metadataXMLs[map] = metadataXML;
        }
      }
    }

    public async Task ApplyAsync()
    {
      // When nothing is dirty no write happens, yet if an update hint was set, each map still gets
      // its own MapPropertyChangedEvent with hint Any.
      if (!_mapDefinitionDirty && !_metadataDirty)
      {
        //Nothing really changed, but we need to notify the open pages.
        if (!this.MapDefinitionModified && MapUpdateHint != MapUpdateHint.None)
        {
          foreach(var map in Maps)
          {
            MapPropertyChangedEvent.Publish(new MapPropertyChangedEventArgs(new List<MapEventHint> { MapEventHint.Any }, new List<Map>() { map }));
          }
        }
        return;
      }

      // With an active view, the write goes through an operation on that view's map's operation
      // manager; without one, the definitions are committed directly.
      MapViewInternal view = MappingModule.ActiveMapViewInternal;
      if (view != null)
      {
        ApplyMapPropertiesOperation operation = new ApplyMapPropertiesOperation(Project.Current.GetID(), this);
        await view.Map.OperationManager.DoAsync(operation);
      }
      else
      {
        await CommitMapDefinitionsAsync();
      }

      // Cleared only after the write completes; if the write throws, the flags stay set.
      _mapDefinitionDirty = false;
      _metadataDirty = false;
    }

    /// <summary>
    /// Same flow as ApplyAsync, but it uses UpdateMapPropertiesOperation when a view is active.
    /// </summary>
    public async Task CommitAsync()
    {
      if (!_mapDefinitionDirty && !_metadataDirty)
      {
        //Nothing really changed, but we need to notify the open pages.
        if (!this.MapDefinitionModified && MapUpdateHint != MapUpdateHint.None)
        {
          foreach (var map in Maps)
          {
            MapPropertyChangedEvent.Publish(new MapPropertyChangedEventArgs(new List<MapEventHint> { MapEventHint.Any }, new List<Map>() { map }));
          }
        }
        return;
      }

      MapViewInternal view = MappingModule.ActiveMapViewInternal;
      if (view != null)
      {
        UpdateMapPropertiesOperation operation = new UpdateMapPropertiesOperation(Project.Current.GetID(), this);
        await view.Map.OperationManager.DoAsync(operation);
      }
      else
      {
        await CommitMapDefinitionsAsync();
      }

      _mapDefinitionDirty = false;
      _metadataDirty = false;
    }

    #endregion Public Methods

    #region Internal Methods

    private static DesktopService.IItemInfoService ItemInfoService
    {
      get
      {
        // Looked up on first use and cached in the static field.
        if (_itemInfoService == null)
          _itemInfoService = ServiceManager.Find<DesktopService.IItemInfoService>();

        return _itemInfoService;
      }
    }

    internal void SetOriginalLayerDefinitions(Dictionary<Layer, string> original)
    {
      // Stores the caller's dictionary itself, so later changes to it show up in the next commit.
      _originalLayerDefinitions = original;
    }

    internal void SetUpdatedLayerDefinitions(Dictionary<Layer, string> updated)
    {
      _updatedLayerDefinitions = updated;
    }

    internal Dictionary<Layer, string> GetOriginalLayerDefinitions()
    {
      return _originalLayerDefinitions;
    }

    internal Dictionary<Layer, string> GetUpdateLayerDefinitions()
    {
      return _updatedLayerDefinitions;
    }

    internal List<MapUpdateHint> GetMapUpdateHints()
    {
      // Returns a copy so callers cannot alter the shared hints.
      return _mapUpdateHints.ToList();
    }

    #endregion Internal Methods
  }
}
