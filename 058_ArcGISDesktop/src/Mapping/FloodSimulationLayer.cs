/*
 * Keeps a flood simulation layer's stored objects (water sources, water source areas, culverts,
 * barriers and water sink areas) in one CIMFloodSimulationStorage object, cached on the layer and
 * persisted as XML through the mapping module under a URI held in the layer definition. GetStorage
 * loads and deserializes that object when the reload flag is set, and SetStorage caches it,
 * serializes it, updates the layer definition, reports a layer update and publishes a
 * storage-update event. Each collection has a synchronous getter and setter that must run on the
 * thread ThrowOnWrongThread checks, plus an async getter that reads the cache directly or queues
 * the synchronous getter when a reload is pending. Setters read the whole storage, replace one
 * part and write it all back, so the other collections are kept.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Interop = ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Represents a flood simulation layer in the map.
  /// </summary>
  public sealed class FloodSimulationLayer : SimulationLayer
  {
    #region Constructors

    internal FloodSimulationLayer()
    {
    }

    #endregion

    #region Overrides

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      // A null value is dropped here, so the base class never syncs it.
      if (value == null)
        return;

      base.SyncProperty(prop, value);
    }

    protected internal override object GetProperty(LayerProperty prop)
    {
      return base.GetProperty(prop);
    }

    #endregion

    #region Flood simulation specific implementation

    /// <summary>
    /// Cached storage; null means nothing is loaded yet or the project holds no storage for this
    /// layer.
    /// </summary>
    private CIMFloodSimulationStorage _storage = null;
    /// <summary>
    /// Starts true so the first GetStorage call reads the storage from the project instead of
    /// trusting the empty cache.
    /// </summary>
    private bool _reloadStorage = true;

    /// <summary>
    /// Setting this to true makes the next GetStorage drop the cache and reload, and it also makes
    /// every async getter queue a load instead of reading _storage.
    /// </summary>
    internal bool ReloadStorage { get => _reloadStorage; set => _reloadStorage = value; }

    internal CIMFloodSimulationStorage GetStorage(bool createOnNull = false)
    {
      Interop.ThrowOnWrongThread();

      if (ReloadStorage)
      {
        // The cache is cleared first, so an empty URI, an empty stored string or XML of another
        // type all leave the result null.
        _storage = null;
        if (GetDefinition() is CIMFloodSimulationLayer layerDefinition)
        {
          string storageUri = layerDefinition.FloodSimulationStorageURI;
          if (!string.IsNullOrWhiteSpace(storageUri))
          {
            string storageStringValue = MappingModule.Current.GetStorageObject(ProjectID, storageUri);
            if (!string.IsNullOrWhiteSpace(storageStringValue))
              _storage = XmlUtil.DeserializeCIMObject(storageStringValue) as CIMFloodSimulationStorage;
          }

          // The flag is cleared only when the definition is a CIMFloodSimulationLayer, so for any
          // other definition the next call tries to load again.
          ReloadStorage = false;
        }
      }

      // An empty storage made here is only cached; it reaches the project only when a setter
      // passes it to SetStorage.
      if (createOnNull && _storage == null)
        _storage = new CIMFloodSimulationStorage();
      return _storage;
    }

    internal void SetStorage(CIMFloodSimulationStorage storage)
    {
      Interop.ThrowOnWrongThread();

      // Returns before touching the cache when the definition is not a flood simulation layer, so
      // nothing is stored or reported.
      if (GetDefinition() is not CIMFloodSimulationLayer layerDefinition)
        return;

      _storage = storage; // avoid de-serialization if this instance is reused again

      string storageUri = layerDefinition.FloodSimulationStorageURI;
      // The URI is passed by ref because SetStorageObject may hand back a different one, and the
      // definition is changed only when it did.
      MappingModule.Current.SetStorageObject(ProjectID, XmlUtil.SerializeCartoXObject(storage), ref storageUri);
      if (storageUri != layerDefinition.FloodSimulationStorageURI)
        layerDefinition.FloodSimulationStorageURI = storageUri;

      // Pushes the definition to the map as XML for one map and one layer, which also carries any
      // new storage URI.
      MappingModule.Current.MapAuthoringService.UpdateLayerDefinitions(ProjectID,
        new string[] { Map?.URI, },
        new string[] { URI, },
        MappingModule.MakePayloads(layerDefinition, CIMPayloadFormat.XML),
        new bool[] { false, });

      MappingModule.Current.MapAuthoringService.LayerUpdated(ProjectID,
        new string[] { Map?.URI, },
        new string[] { URI, },
        eLayerUpdateHint.LayerUpdateHintSimulationProperties);

      // Subscribers hear of the change only after the definition has been updated and the layer
      // update reported.
      SimulationLayerStorageUpdateEvent.Publish(new LayerEventArgs(this));
    }

    #region Layer Source Objects

    /// <summary>
    /// When no reload is pending this reads _storage on the calling thread without a thread check,
    /// and returns null if there is no storage or no sources; ToArray gives a copy of the array.
    /// </summary>
    internal Task<CIMFloodSimulationWaterSource[]> GetWaterSourcesAsync()
    {
      if (ReloadStorage)
        return QueuedTask.Run(GetWaterSources);

      return Task.FromResult(_storage?.WaterSources?.ToArray());
    }

    internal CIMFloodSimulationWaterSource[] GetWaterSources()
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage();
      if (storage == null)
        return null;

      // Null when the collection itself is null, so callers must tell "no storage" and "no
      // sources" apart only by checking storage first.
      return storage.WaterSources?.ToArray();
    }

    internal void SetWaterSources(CIMFloodSimulationWaterSource[] waterSources)
    {
      Interop.ThrowOnWrongThread();

      // With createOnNull the storage is never null here, and the other collections of an existing
      // storage stay unchanged.
      CIMFloodSimulationStorage storage = GetStorage(createOnNull: true);
      storage.WaterSources = waterSources;
      SetStorage(storage);
    }

    internal Task<CIMFloodSimulationWaterSourceArea[]> GetWaterSourceAreasAsync()
    {
      if (ReloadStorage)
        return QueuedTask.Run(GetWaterSourceAreas);

      return Task.FromResult(_storage?.WaterSourceAreas?.ToArray());
    }

    internal CIMFloodSimulationWaterSourceArea[] GetWaterSourceAreas()
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage();
      if (storage == null)
        return null;

      return storage.WaterSourceAreas?.ToArray();
    }

    internal void SetWaterSourceAreas(CIMFloodSimulationWaterSourceArea[] waterSourceAreas)
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage(createOnNull: true);
      storage.WaterSourceAreas = waterSourceAreas;
      SetStorage(storage);
    }

    /// <summary>
    /// Areas come before sources; for example, 2 areas and 3 sources give 5 items, with the areas
    /// at indices 0 and 1. A storage whose collections are null or empty gives an empty array,
    /// while no storage gives null.
    /// </summary>
    internal Task<CIMFloodSimulationObject[]> GetWaterSourceObjectsAsync()
    {
      if (ReloadStorage)
        return QueuedTask.Run(GetWaterSourceObjects);

      List<CIMFloodSimulationObject> result = null;
      if (_storage != null)
      {
        result = [];
        if (_storage.WaterSourceAreas?.Length > 0)
          result.AddRange(_storage.WaterSourceAreas);
        if (_storage.WaterSources?.Length > 0)
          result.AddRange(_storage.WaterSources);
      }

      return Task.FromResult(result?.ToArray());
    }

    internal CIMFloodSimulationObject[] GetWaterSourceObjects()
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage();
      if (storage == null)
        return null;

      List<CIMFloodSimulationObject> result = [];
      if (storage.WaterSourceAreas?.Length > 0)
        result.AddRange(storage.WaterSourceAreas);
      if (storage.WaterSources?.Length > 0)
        result.AddRange(storage.WaterSources);
      return result.ToArray();
    }

    /// <summary>
    /// Splits the mixed array by type, so objects that are neither areas nor sources are dropped,
    /// and a type with no members gets an empty array, not null.
    /// </summary>
    internal void SetWaterSourceObjects(CIMFloodSimulationObject[] waterSourceObjects)
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage(createOnNull: true);
      // Where followed by Select with as keeps the input order within each type.
      storage.WaterSourceAreas = waterSourceObjects
        .Where(s => s is CIMFloodSimulationWaterSourceArea)
        .Select(s => s as CIMFloodSimulationWaterSourceArea)
        .ToArray();
      storage.WaterSources = waterSourceObjects
        .Where(s => s is CIMFloodSimulationWaterSource)
        .Select(s => s as CIMFloodSimulationWaterSource)
        .ToArray();
      SetStorage(storage);
    }

    internal Task<CIMFloodSimulationCulvert[]> GetCulvertsAsync()
    {
      if (ReloadStorage)
        return QueuedTask.Run(GetCulverts);

      return Task.FromResult(_storage?.Culverts?.ToArray());
    }

    internal CIMFloodSimulationCulvert[] GetCulverts()
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage();
      if (storage == null)
        return null;

      return storage.Culverts?.ToArray();
    }

    internal void SetCulverts(CIMFloodSimulationCulvert[] culverts)
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage(createOnNull: true);
      storage.Culverts = culverts;
      SetStorage(storage);
    }

    /// <summary>
    /// Barriers appear only here and in GetBarriers; neither combined getter includes them.
    /// </summary>
    internal Task<CIMFloodSimulationBarrier[]> GetBarriersAsync()
    {
      if (ReloadStorage)
        return QueuedTask.Run(GetBarriers);

      return Task.FromResult(_storage?.Barriers?.ToArray());
    }

    internal CIMFloodSimulationBarrier[] GetBarriers()
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage();
      if (storage == null)
        return null;

      return storage.Barriers?.ToArray();
    }

    internal void SetBarriers(CIMFloodSimulationBarrier[] barriers)
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage(createOnNull: true);
      storage.Barriers = barriers;
      SetStorage(storage);
    }

    internal Task<CIMFloodSimulationWaterSinkArea[]> GetWaterSinkAreasAsync()
    {
      if (ReloadStorage)
        return QueuedTask.Run(GetWaterSinkAreas);

      return Task.FromResult(_storage?.WaterSinkAreas?.ToArray());
    }

    internal CIMFloodSimulationWaterSinkArea[] GetWaterSinkAreas()
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage();
      if (storage == null)
        return null;

      return storage.WaterSinkAreas?.ToArray();
    }

    internal void SetWaterSinkAreas(CIMFloodSimulationWaterSinkArea[] waterSinkAreas)
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage(createOnNull: true);
      storage.WaterSinkAreas = waterSinkAreas;
      SetStorage(storage);
    }

    /// <summary>
    /// Same pattern as GetWaterSourceObjectsAsync, with culverts listed before water sink areas.
    /// </summary>
    internal Task<CIMFloodSimulationObject[]> GetDrainageObjectsAsync()
    {
      if (ReloadStorage)
        return QueuedTask.Run(GetDrainageObjects);

      List<CIMFloodSimulationObject> result = null;
      if (_storage != null)
      {
        result = [];
        if (_storage.Culverts?.Length > 0)
          result.AddRange(_storage.Culverts);
        if (_storage.WaterSinkAreas?.Length > 0)
          result.AddRange(_storage.WaterSinkAreas);
      }

      return Task.FromResult(result?.ToArray());
    }

    internal CIMFloodSimulationObject[] GetDrainageObjects()
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage();
      if (storage == null)
        return null;

      List<CIMFloodSimulationObject> result = [];
      if (storage.Culverts?.Length > 0)
        result.AddRange(storage.Culverts);
      if (storage.WaterSinkAreas?.Length > 0)
        result.AddRange(storage.WaterSinkAreas);
      return result.ToArray();
    }

    /// <summary>
    /// Only culverts and water sink areas are replaced; other objects in the input are dropped, and
    /// barriers and water sources are left as stored.
    /// </summary>
    internal void SetDrainageObjects(CIMFloodSimulationObject[] waterSinkObjects)
    {
      Interop.ThrowOnWrongThread();

      CIMFloodSimulationStorage storage = GetStorage(createOnNull: true);
      storage.Culverts = waterSinkObjects
        .Where(s => s is CIMFloodSimulationCulvert)
        .Select(s => s as CIMFloodSimulationCulvert)
        .ToArray();
      storage.WaterSinkAreas = waterSinkObjects
        .Where(s => s is CIMFloodSimulationWaterSinkArea)
        .Select(s => s as CIMFloodSimulationWaterSinkArea)
        .ToArray();
      SetStorage(storage);
    }

    #endregion

    #endregion
  }
}
