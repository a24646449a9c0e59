using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
  /// <summary>
  /// The raster item explorer's item list page (RasterItemSelectorView's model): the layer's raster items (the ids
  /// given to UpdateAsync, else all), each with its display values and its commands: inspect it (the explorer turns
  /// to the inspector page), select it in the layer, lock the layer's display to it, add it to the active map or to
  /// a new map or scene (a layer of the same source locked to the item).
  /// </summary>
  internal partial class RasterItemSelectorViewModel : ViewModelBase, IRasterItemExplorerPage
  {
    private HybridLayerWrapper _layer;
    private IReadOnlyList<string> _fields;
    private IReadOnlyList<int> _selectionSet;
    private bool _isLoading;
    private bool _needsLoad;
    private int _lockedItemID = -1;
    private CIMMosaicRule _ruleBeforeLock;
    private readonly List<ItemInfo> _selectedItems = new List<ItemInfo>();

    /// <summary>Asks the explorer to show a page (1: the inspector) at an item.</summary>
    public event InspectItemsHandler InspectRasterItemsEvent;

    public ObservableCollection<ItemInfo> Items { get; } = new ObservableCollection<ItemInfo>();

    /// <summary>The fields each item shows: the layer's allowed fields after OBJECTID, then the defaults.</summary>
    public IReadOnlyList<string> DisplayFields
    {
      get
      {
        var fields = (_fields ?? new List<string>()).Where(f => !string.IsNullOrEmpty(f)).ToList();
        foreach (var name in new[] { Consts.OBJECTID, Consts.AcquisitionDate, Consts.SensorName, Consts.CloudCover })
        {
          if (fields.Count >= 4)
            break;
          if (!fields.Contains(name))
            fields.Add(name);
        }
        return fields;
      }
    }

    #region IRasterItemExplorerPage

    public bool IsLoading
    {
      get => _isLoading;
      private set => SetProperty(ref _isLoading, value, () => IsLoading);
    }

    public NotificationInfo NotificationInfo { get; } = new NotificationInfo(false);

    public ReadOnlyCollection<object> OptionCommands { get; } = new ReadOnlyCollection<object>(new List<object>());

    public Task InitializeAsync() => Task.CompletedTask;

    public Task UninitializeAsync()
    {
      _layer = null;
      _selectedItems.Clear();
      Items.Clear();
      return Task.CompletedTask;
    }

    public Task ActivateAsync() => _needsLoad ? LoadItemsAsync() : Task.CompletedTask;

    public Task DeactivateAsync() => Task.CompletedTask;

    public async Task UpdateAsync(HybridLayerWrapper layer, IReadOnlyList<string> fields, IReadOnlyList<int> selectionSet, bool isVisible)
    {
      if (layer != _layer)
      {
        _lockedItemID = -1;
        _ruleBeforeLock = null;
      }
      _layer = layer;
      _fields = fields;
      _selectionSet = selectionSet;
      _needsLoad = true;
      if (isVisible)
        await LoadItemsAsync();
    }

    public IReadOnlyList<int> GetFilteredSet() => Items.Select(i => i.OID).ToList();

    public void OnShow(bool isVisible)
    {
      if (isVisible && _needsLoad)
        _ = LoadItemsAsync();
    }

    public void OnHidden()
    {
    }

    #endregion

    #region The list and its commands

    /// <summary>Keeps the items' selected state with the list's selection.</summary>
    public void OnSelectionChanged(IList addedItems, IList removedItems)
    {
      foreach (var item in removedItems?.OfType<ItemInfo>() ?? Enumerable.Empty<ItemInfo>())
      {
        item.IsSelected = false;
        _selectedItems.Remove(item);
      }
      foreach (var item in addedItems?.OfType<ItemInfo>() ?? Enumerable.Empty<ItemInfo>())
      {
        item.IsSelected = true;
        if (!_selectedItems.Contains(item))
          _selectedItems.Add(item);
      }
    }

    public void OnInspectRasterItems(object obj)
    {
      if (obj is int oid)
        InspectRasterItemsEvent?.Invoke(1, oid);
    }

    /// <summary>Selects the item in the layer (its footprint, or the image service's catalog item).</summary>
    public async Task OnSetSelectedRastersAsync(object obj)
    {
      if (obj is not int oid || _layer == null)
        return;
      if (_layer.FeatureLayer is FeatureLayer featureLayer)
        await QueuedTask.Run(() => featureLayer.Select(new QueryFilter { ObjectIDs = new List<long> { oid } }, SelectionCombinationMethod.New));
      else if (_layer.FeatureLayer is IInternalImageServiceLayer imageServiceLayer)
        await imageServiceLayer.SetCatalogSelectionAsync(new long[] { oid });
    }

    /// <summary>Locks the layer's display to the item; the item already locked to goes back to the rule it had.</summary>
    public async Task OnLockToItemsAsync(object obj)
    {
      if (obj is not int oid || _layer?.ImageLayer is not ImageServiceLayer imageLayer)
        return;
      await QueuedTask.Run(() =>
      {
        if (_lockedItemID == oid)
        {
          imageLayer.SetMosaicRule(_ruleBeforeLock);
          _ruleBeforeLock = null;
          _lockedItemID = -1;
          return;
        }
        var rule = imageLayer.GetMosaicRule();
        if (_lockedItemID < 0)
          _ruleBeforeLock = rule?.Clone();
        imageLayer.SetMosaicRule(LockRule(rule, oid));
        _lockedItemID = oid;
      });
      foreach (var item in Items)
      {
        if (item.ToolbarOptions?.TryGetValue("Lock", out var lockInfo) == true && lockInfo is ToggleCommandInfo toggle)
          toggle.IsChecked = item.OID == _lockedItemID;
      }
    }

    public async Task OnAddItemToActiveMapAsync(object obj)
    {
      var map = MapView.Active?.Map;
      if (obj is not int oid || map == null)
        return;
      await QueuedTask.Run(() => AddItemLayer(oid, map));
    }

    public async Task OnAddItemToNewViewAsync(object obj, MapType mapType, MapViewingMode viewingMode)
    {
      if (obj is not int oid || _layer == null)
        return;
      var map = await QueuedTask.Run(() =>
      {
        var newMap = MapFactory.Instance.CreateMap(_layer.TheLayer.Name, mapType, viewingMode);
        AddItemLayer(oid, newMap);
        return newMap;
      });
      if (map != null)
        await FrameworkApplication.Panes.CreateMapPaneAsync(map, viewingMode);
    }

    #endregion

    #region Private

    private static CIMMosaicRule LockRule(CIMMosaicRule rule, int oid)
    {
      var lockRule = rule?.Clone() ?? new CIMMosaicRule();
      lockRule.MosaicMethod = RasterMosaicMethod.LockRaster;
      lockRule.LockRasterID = oid.ToString();
      return lockRule;
    }

    /// <summary>A layer of the explorer layer's source, locked to the item (on the worker thread).</summary>
    private void AddItemLayer(int oid, Map map)
    {
      var dataConnection = _layer?.TheLayer?.GetDataConnection();
      if (dataConnection == null || map == null)
        return;
      var layer = LayerFactory.Instance.CreateLayer<Layer>(new LayerCreationParams(dataConnection), map);
      if (layer != null && new HybridLayerWrapper(layer).ImageLayer is ImageServiceLayer imageLayer)
        imageLayer.SetMosaicRule(LockRule(imageLayer.GetMosaicRule(), oid));
    }

    /// <summary>Lists the layer's items: the catalog rows of the ids given (all when none), with their display values.</summary>
    private async Task LoadItemsAsync()
    {
      _needsLoad = false;
      IsLoading = true;
      try
      {
        var layer = _layer;
        var selectionSet = _selectionSet;
        var displayFields = DisplayFields.ToList();
        var rows = await QueuedTask.Run(() =>
        {
          var list = new List<(int OID, ItemDisplayInfo DisplayValues)>();
          if (layer?.FeatureLayer is FeatureLayer featureLayer)
          {
            using var table = featureLayer.GetTable();
            var filter = new QueryFilter();
            if (selectionSet?.Count > 0)
              filter.ObjectIDs = selectionSet.Select(i => (long)i).ToList();
            using var cursor = table.Search(filter, false);
            while (cursor.MoveNext())
            {
              using var row = cursor.Current;
              list.Add(((int)row.GetObjectID(), new ItemDisplayInfo(row, Consts.OBJECTID, displayFields)));
            }
          }
          else if (selectionSet != null)
          {
            // An image service's catalog rows are not read here: its items show their ids only.
            list.AddRange(selectionSet.Select(oid => (oid, (ItemDisplayInfo)null)));
          }
          return list;
        });

        // The items (their commands' images come from the application's resources) are made on the calling thread.
        _selectedItems.Clear();
        Items.Clear();
        foreach (var (oid, displayValues) in rows)
          Items.Add(new ItemInfo(this, oid) { DisplayValues = displayValues });
      }
      catch (System.Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(RasterItemSelectorViewModel), nameof(LoadItemsAsync), ex);
      }
      finally
      {
        IsLoading = false;
      }
    }

    #endregion
  }
}
