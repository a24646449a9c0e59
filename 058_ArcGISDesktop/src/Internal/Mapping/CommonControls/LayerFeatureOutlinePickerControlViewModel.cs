using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Holds the layer tree, the chosen feature outline and its preview. Outline queries run in
  /// QueuedTask.Run and previews render in a BackgroundTask. Previews are cached per geometry.
  /// </summary>
  public class LayerFeatureOutlinePickerControlViewModel : ViewModelBase, IDisposable
  {
    #region Private Fields

    private Map _map;

    private Geometry _featureOutline;

    private RelayCommand _setFeatureOutlineToLayerFeatureOutlineWithAllFeaturesCommand;
    private RelayCommand _setFeatureOutlineToLayerFeatureOutlineWithSelectedFeaturesCommand;
    private RelayCommand _setFeatureOutlineToLayerFeatureOutlineWithVisibleFeaturesCommand;

    private RelayCommand _setFocusedLayerTreeViewItemCommand;

    private ImageSource _featureOutlinePreviewImage;

    private bool _previewImageLoading;

    /// <summary>
    /// Entries are added for every finished, uncancelled preview and never removed here, so showing
    /// an outline again reuses its image.
    /// </summary>
    private Dictionary<Geometry, ImageSource> _cachedPreviewImages = new Dictionary<Geometry, ImageSource>();

    /// <summary>
    /// A 200 ms delay means rapid focus changes in the tree only query the layer focused last.
    /// </summary>
    private DelayedInvoker _invokerUpdateExtentWithFocusedLayerTreeViewItem = new DelayedInvoker(200);

    private const int cPreviewImageHeight = 140;
    private const int cPreviewImageWidth = 140;

    private CIMSymbol _blackLineSymbol;
    private CIMSymbol _blackPointSymbol;
    private Task _previewTask;
    private CancellationTokenSource _previewCanceller;
    private ILayerTreeViewItem _focusedLayerTreeViewItem;
    /// <summary>
    /// Set whenever FeatureOutline takes a new value; only ResetToInitialState clears it.
    /// </summary>
    private bool _isDirty;

    // When this is set to true the call to set the feature outline from the layer will not happen (SetFocusedLayerTreeViewItem).
    // This becomes true when we are setting the feature outline from the layer and set back to false after it's done.
    // This is because SetFocusedLayerTreeViewItem gets called when setting the feature outline, which sets the focus to the layer in the tree view.
    // Doing this prevents SetFocusedLayerTreeViewItem being called multiple times that aren't meant to.
    private bool _ignoreSetFocusedLayerTreeViewItem;
    #endregion

    #region IDisposable Methods

    private bool disposed;
    /// <summary>
    /// Passing false marks a call that does not come from the finalizer, so the commands get
    /// disconnected. The finalizer passes true and skips that step.
    /// </summary>
    public void Dispose()
    {
      Dispose(false);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool garbageCollector)
    {
      if (!disposed)
      {
        if (!garbageCollector)
        {
          _setFeatureOutlineToLayerFeatureOutlineWithAllFeaturesCommand.Disconnect();
          _setFeatureOutlineToLayerFeatureOutlineWithSelectedFeaturesCommand.Disconnect();
          _setFeatureOutlineToLayerFeatureOutlineWithVisibleFeaturesCommand.Disconnect();
          _setFocusedLayerTreeViewItemCommand.Disconnect();
        }

        disposed = true;
      }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerFeatureOutlinePickerControlViewModel"/> class.
    /// </summary>
    public LayerFeatureOutlinePickerControlViewModel()
    {
      // General text.
      ChooseShapeSubTitle = LocalResources.CommonControls.GetShapeFromTheOutlineOf;
      SelectedShapeSubTitle = LocalResources.CommonControls.SelectedShape;
      QueryingLayerOutlineMessage = CustomFullExtentViewRes.QueryingLayerOutline;

      // The point symbol is only created in Initialize, inside QueuedTask.Run; before that,
      // multipoint previews return without an image.
      _blackLineSymbol = SymbolUtil.DefaultLineSymbol(SymbolUtil.BlackColor());

      _setFeatureOutlineToLayerFeatureOutlineWithAllFeaturesCommand =
        new RelayCommand(async (layerVM) => await SetFeatureOutlineToLayerFeatureOutlineWithAllFeaturesFromLayer(layerVM), () => { return true; });
      _setFeatureOutlineToLayerFeatureOutlineWithSelectedFeaturesCommand =
        new RelayCommand(async (layerVM) => await SetFeatureOutlineToLayerFeatureOutlineWithSelectedFeaturesFromLayer(layerVM), () => { return true; });
      _setFeatureOutlineToLayerFeatureOutlineWithVisibleFeaturesCommand =
        new RelayCommand(async (layerVM) => await SetFeatureOutlineToLayerFeatureOutlineWithVisibleFeaturesFromLayer(layerVM), () => { return true; });
      _setFocusedLayerTreeViewItemCommand = new RelayCommand((layerTreeViewItem) => SetFocusedLayerTreeViewItem(layerTreeViewItem), () => { return true; });
    }

    #region Properties

    public ObservableCollection<LayerVM> LayerVMs { get; } = new ObservableCollection<LayerVM>();

    #endregion

    internal async Task Initialize(Map map, Geometry geometry = null, ImageSource geometryPreview = null)
    {
      var blackPointSymbol = await QueuedTask.Run(() =>
      {
        var black = SymbolUtil.DefaultPointSymbol(SymbolUtil.BlackColor());
        // Size 4 keeps multipoint previews small in the 140 by 140 image.
        black.SetSize(4);
        return black;
      });
      _blackPointSymbol = blackPointSymbol;

      _map = map;
      if (map != null)
      {
        var layers = map.GetLayersAsFlattenedList();
        // Only the first container is used: its filtered layer VMs become the top-level tree
        // items, so the empty-named root node is never shown.
        var layerTreeViewItems = CreateLayerTreeViewItems(new ReadOnlyObservableCollection<Layer>(new ObservableCollection<Layer>(layers)));
        if (layerTreeViewItems != null && layerTreeViewItems.Any())
        {
          var layerTreeViewItem = layerTreeViewItems.First();
          if (layerTreeViewItem != null)
          {
            if (layerTreeViewItem is LayerContainer layerContainer)
            {
              foreach (var layerVM in layerContainer.Layers)
              {
                LayerVMs.Add(layerVM);
              }
            }
          }
        }

        // The initial geometry goes straight into the field so IsDirty stays false. A supplied
        // preview skips regeneration. Nothing is applied when map is null.
        if (geometry != null)
        {
          // Initial feature outline.
          _featureOutline = geometry;

          if (geometryPreview != null)
            FeatureOutlinePreviewImage = geometryPreview;
          else
            UpdateImagePreviewWithFeatureOutline(FeatureOutline);
        }
      }
    }

    ~LayerFeatureOutlinePickerControlViewModel()
    {
      Dispose(true);
    }

    /// <summary>
    /// The feature outline returned from the picker window.
    /// </summary>
    public Geometry FeatureOutline
    {
      get => _featureOutline;
      set
      {
        // IsDirty is raised only when the value actually changes.
        if (SetProperty(ref _featureOutline, value, () => FeatureOutline))
          IsDirty = true;
      }
    }

    public LayerFeatureOutlineReturnType ReturnType { get; set; }

    /// <summary>
    /// When updated, generate a preview image and set the image source as this.
    /// </summary>
    public ImageSource FeatureOutlinePreviewImage
    {
      get => _featureOutlinePreviewImage;
      set
      {
        SetProperty(ref _featureOutlinePreviewImage, value, () => FeatureOutlinePreviewImage);

        // A non-null image ends the loading state; setting null leaves PreviewImageLoading as it
        // was.
        if (_featureOutlinePreviewImage != null)
          PreviewImageLoading = false;
      }
    }

    public bool IsDirty
    {
      get => _isDirty;
      set => SetProperty(ref _isDirty, value, () => IsDirty);
    }

    public bool PreviewImageLoading
    {
      get
      {
        return _previewImageLoading;
      }

      private set
      {
        SetProperty(ref _previewImageLoading, value, () => PreviewImageLoading);
      }
    }

    public string ChooseShapeSubTitle { get; protected set; }

    public string SelectedShapeSubTitle { get; protected set; }

    /// <summary>
    /// Message saying we're getting the extent of the layer, used in the cancelable background progressor.
    /// </summary>
    public string QueryingLayerOutlineMessage { get; protected set; }

    /// <summary>
    /// Command to set the feature outline from the focused layer, default to all features for the new feature outline.
    /// </summary>
    public ICommand SetFeatureOutlineToLayerFeatureOutlineWithAllFeaturesCommand { get { return _setFeatureOutlineToLayerFeatureOutlineWithAllFeaturesCommand; } }

    /// <summary>
    /// Command to set the feature outline from the focused layer, default to selected features for the new feature outline.
    /// </summary>
    public ICommand SetFeatureOutlineToLayerFeatureOutlineWithSelectedFeaturesCommand { get { return _setFeatureOutlineToLayerFeatureOutlineWithSelectedFeaturesCommand; } }

    /// <summary>
    /// Command to set the feature outline from the focused layer, default to visible features for the new feature outline.
    /// </summary>
    public ICommand SetFeatureOutlineToLayerFeatureOutlineWithVisibleFeaturesCommand { get { return _setFeatureOutlineToLayerFeatureOutlineWithVisibleFeaturesCommand; } }

    /// <summary>
    /// Command to set the focused layer when the focus changes to different layer or folder in the treeview.
    /// </summary>
    public ICommand SetFocusedLayerTreeViewItemCommand { get { return _setFocusedLayerTreeViewItemCommand; } }

    #region Internal Methods

    /// <summary>
    /// Resets everything to initial state.
    /// </summary>
    internal void ResetToInitialState()
    {
      _focusedLayerTreeViewItem = null;
      // Clearing FeatureOutline marks the model dirty, so IsDirty must be reset after it.
      FeatureOutline = null;
      FeatureOutlinePreviewImage = null;
      IsDirty = false;
    }

    #endregion

    private ReadOnlyCollection<ILayerTreeViewItem> CreateLayerTreeViewItems(ReadOnlyObservableCollection<Layer> layers)
    {
      var layerTreeViewItems = new List<ILayerTreeViewItem>
      {
        // All layers and nested layers.
        new LayerContainer(string.Empty, layers, ShowLayerInList)
      };

      return new ReadOnlyCollection<ILayerTreeViewItem>(layerTreeViewItems);
    }

    /// <summary>
    /// Null or non-LayerVM arguments, such as a container node, complete at once and do nothing.
    /// </summary>
    internal Task SetFeatureOutlineToLayerFeatureOutlineWithAllFeaturesFromLayer(object layerVMObject)
    {
      if (layerVMObject == null)
        return Task.CompletedTask;

      if (layerVMObject is LayerVM layerVM)
        return SetFeatureOutlineFromLayerVM(layerVM, LayerFeatureOutlineSelectionType.AllFeatures);

      return Task.CompletedTask;
    }

    internal Task SetFeatureOutlineToLayerFeatureOutlineWithSelectedFeaturesFromLayer(object layerVMObject)
    {
      if (layerVMObject == null)
        return Task.CompletedTask;

      if (layerVMObject is LayerVM layerVM)
        return SetFeatureOutlineFromLayerVM(layerVM, LayerFeatureOutlineSelectionType.SelectedFeatures);

      return Task.CompletedTask;
    }

    internal Task SetFeatureOutlineToLayerFeatureOutlineWithVisibleFeaturesFromLayer(object layerVMObject)
    {
      if (layerVMObject == null)
        return Task.CompletedTask;

      if (layerVMObject is LayerVM layerVM)
        return SetFeatureOutlineFromLayerVM(layerVM, LayerFeatureOutlineSelectionType.VisibleFeaturesInView);

      return Task.CompletedTask;
    }

    private async Task SetFeatureOutlineFromLayerVM(LayerVM layerVM, LayerFeatureOutlineSelectionType layerFeatureOutlineSelectionType)
    {
      // The flag is held while the outline is being set, so focus changes raised meanwhile start
      // no second query. Every return path clears it.
      _ignoreSetFocusedLayerTreeViewItem = true;

      // An outline already cached on the layer for this selection type skips the query and the
      // progressor.
      var layerOutline = layerVM.GetCachedLayerFeatureOutline(layerFeatureOutlineSelectionType);
      if (layerOutline == null)
      {
        using (var progSource = new CancelableProgressorSource(QueryingLayerOutlineMessage, cancelMessage: CustomFullExtentViewRes.Cancelling))
        {
          layerOutline = await QueuedTask.Run(() =>
          {
            try
            {
              // Any exception becomes null and is handled the same as a cancel, leaving the
              // current outline unchanged.
              return layerVM.QueryLayerFeatureOutline(layerFeatureOutlineSelectionType, ReturnType);
            }
            catch (Exception)
            {
              // If there was a problem running the query, return null.
              return null;
            }
          }, progSource.Progressor);

          // Make sure the query did not fail or was canceled by the user.
          if (layerOutline == null || progSource.CancellationTokenSource.IsCancellationRequested)
          {
            _ignoreSetFocusedLayerTreeViewItem = false;
            return;
          }
        }
      }

      // Geometry returned from the query is empty. This will throw off the image generation.
      // The calling function does not need to worry that the geometry is null because the SetProperty in FeatureOutline will check for that.
      if (layerOutline.IsEmpty)
      {
        _ignoreSetFocusedLayerTreeViewItem = false;
        return;
      }

      // Update FeatureOutline and preview image.
      FeatureOutline = layerOutline;
      UpdateImagePreviewWithFeatureOutline(FeatureOutline);

      _ignoreSetFocusedLayerTreeViewItem = false;
    }

    private void SetFocusedLayerTreeViewItem(object layerTreeViewItemObject)
    {
      // If we're setting the feature outline from a layer, we don't need to set the focused layer here.
      if (_ignoreSetFocusedLayerTreeViewItem)
        return;

      // Anything that is not a tree item is ignored. A folder item is stored but starts no query.
      if (!(layerTreeViewItemObject is ILayerTreeViewItem layerTreeViewItem))
        return;

      _focusedLayerTreeViewItem = layerTreeViewItem;

      // Set the feature outline from selecting a different layer in the dropdown, but it uses the all features option.
      // Delayed because when selecting one item, it will set the property multiple times.
      // Clicking layer a, b, then c, the property gets set to a and b as well, so it will throw off the immediately previously selected layer.
      _invokerUpdateExtentWithFocusedLayerTreeViewItem.Invoke(() =>
      {
        // Checked when the delay elapses, against whichever item was focused last.
        if (_focusedLayerTreeViewItem is LayerVM)
          SetFeatureOutlineToLayerFeatureOutlineWithAllFeaturesCommand.Execute(_focusedLayerTreeViewItem);
      });
    }

    private void UpdateImagePreviewWithFeatureOutline(Geometry geometry)
    {
      // Cancel previous preview if there is one.
      if (_previewTask != null)
      {
        // Only the newest preview should publish an image; the cancelled one checks its token
        // before writing.
        if (!_previewTask.IsCompleted)
          _previewCanceller.Cancel();
      }

      // Check if the preview has been generated for this geometry before.
      if (_cachedPreviewImages.TryGetValue(geometry, out ImageSource imageSource))
      {
        FeatureOutlinePreviewImage = imageSource;
        return;
      }

      //Reset the preview image back to nothing and generate a new preview image outside the async method.
      FeatureOutlinePreviewImage = null;
      PreviewImageLoading = true;

      // Each preview gets its own source, and _previewCanceller always refers to the latest one.
      var progressorSource = new BackgroundProgressorSource();
      _previewCanceller = progressorSource.CancellationTokenSource;
      _previewTask = GeneratePreviewAsync(geometry, progressorSource);
    }

    private Task GeneratePreviewAsync(Geometry geometry, BackgroundProgressorSource progressorSource)
    {
      return BackgroundTask.Run(() =>
      {
        var projectedGeometry = geometry;
        // The geometry is projected to the map's spatial reference only for drawing; the cache key
        // stays the unprojected geometry.
        if (geometry?.SpatialReference != null)
          projectedGeometry = GeometryEngine.Instance.Project(geometry, _map.SpatialReference);

        // Multipoints are drawn with the point symbol; everything else uses the line symbol.
        var symbol = geometry is Multipoint ? _blackPointSymbol : _blackLineSymbol;

        if (symbol == null)
          return;

        var imageSource = MappingHelpers.GetImageSourceFromGeometry(projectedGeometry, symbol, cPreviewImageWidth, cPreviewImageHeight);

        // A cancelled or failed preview is neither cached nor shown.
        if (imageSource == null
          || progressorSource.CancellationTokenSource.IsCancellationRequested)
          return;

        _cachedPreviewImages[geometry] = imageSource;
        FeatureOutlinePreviewImage = imageSource;
      },
      progressorSource.Progressor);
    }

    /// <summary>
    /// Default filter method to use when setting up the layer tree view.
    /// </summary>
    protected virtual bool ShowLayerInList(MapMember mapMember)
    {
      // Tree filter: only layers passing IsValidPolygonLayer are listed. LayerContainer also
      // passes it down to each LayerVM.
      return MappingHelpers.IsValidPolygonLayer(mapMember);
    }
  }
}
