using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
  /// <summary>
  /// The raster item explorer's inspection page (RasterItemInspectorView's model): the items given to UpdateAsync,
  /// one of them current, shown in the view's viewer control as the layer's images locked to that item, at its
  /// footprint.
  /// </summary>
  internal class RasterItemInspectorViewModel : ViewModelBase, IRasterItemExplorerPage
  {
    private HybridLayerWrapper _layer;
    private IReadOnlyList<int> _itemIDs = new List<int>();
    private int _currentItemID = -1;
    private bool _isLoading;
    private bool _isVisible;
    private MapControl _viewerControl;

    /// <summary>Whether the page holds items to inspect.</summary>
    public bool IsValidSelectionSet => _layer != null && _itemIDs.Count > 0;

    public IReadOnlyList<int> ItemIDs => _itemIDs;

    /// <summary>The item shown; setting it shows it in the viewer.</summary>
    public int CurrentItemID
    {
      get => _currentItemID;
      set
      {
        if (SetProperty(ref _currentItemID, value, () => CurrentItemID))
          _ = ShowCurrentItemAsync();
      }
    }

    /// <summary>The view's viewer control, where the current item shows.</summary>
    public void SetViewerControl(MapControl viewerControl)
    {
      _viewerControl = viewerControl;
      _ = ShowCurrentItemAsync();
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
      _itemIDs = new List<int>();
      _viewerControl = null;
      return Task.CompletedTask;
    }

    public Task ActivateAsync() => ShowCurrentItemAsync();

    public Task DeactivateAsync() => Task.CompletedTask;

    public Task UpdateAsync(HybridLayerWrapper layer, IReadOnlyList<string> fields, IReadOnlyList<int> selectionSet, bool isVisible)
    {
      _layer = layer;
      _itemIDs = selectionSet?.ToList() ?? new List<int>();
      _isVisible = isVisible;
      NotifyPropertyChanged(nameof(ItemIDs));
      NotifyPropertyChanged(nameof(IsValidSelectionSet));
      // The current item stays while the new set holds it; else the first item is current.
      var currentID = _itemIDs.Contains(_currentItemID) ? _currentItemID : _itemIDs.DefaultIfEmpty(-1).First();
      if (currentID != _currentItemID)
      {
        CurrentItemID = currentID;
        return Task.CompletedTask;
      }
      return ShowCurrentItemAsync();
    }

    public IReadOnlyList<int> GetFilteredSet() => _itemIDs;

    public void OnShow(bool isVisible)
    {
      _isVisible = isVisible;
      if (isVisible)
        _ = ShowCurrentItemAsync();
    }

    public void OnHidden()
    {
      _isVisible = false;
    }

    #endregion

    /// <summary>Shows the current item in the viewer: the layer's image definition locked to the item, at its footprint.</summary>
    private async Task ShowCurrentItemAsync()
    {
      var viewer = _viewerControl;
      var layer = _layer;
      var itemID = _currentItemID;
      if (viewer == null || layer == null || itemID < 0 || !_isVisible)
        return;
      IsLoading = true;
      try
      {
        var content = await QueuedTask.Run(() =>
        {
          if (layer.ImageLayer?.GetDefinition() is not CIMImageServiceLayer definition)
            return null;
          var rule = definition.MosaicRule?.Clone() ?? new CIMMosaicRule();
          rule.MosaicMethod = RasterMosaicMethod.LockRaster;
          rule.LockRasterID = itemID.ToString();
          definition.MosaicRule = rule;

          Envelope extent = null;
          if (layer.FeatureLayer is FeatureLayer featureLayer)
          {
            using var table = featureLayer.GetTable();
            using var cursor = table.Search(new QueryFilter { ObjectIDs = new List<long> { itemID } }, false);
            if (cursor.MoveNext())
            {
              using var row = cursor.Current;
              extent = (row as Feature)?.GetShape()?.Extent;
            }
          }
          return MapControlContentFactoryInternal.Create(new[] { definition.ToXml() }, extent);
        });
        if (content != null)
          DataSourcesRasterUtils.RunOnUIThread(() => viewer.ViewContent = content);
      }
      catch (System.Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(RasterItemInspectorViewModel), nameof(ShowCurrentItemAsync), ex);
      }
      finally
      {
        IsLoading = false;
      }
    }
  }
}
