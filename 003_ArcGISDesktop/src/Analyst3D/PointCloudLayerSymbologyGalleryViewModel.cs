/*
 * Fills a ribbon gallery with point cloud renderer choices for the point cloud layer most recently
 * selected in the active TOC, and applies the clicked choice to that layer. The eight items are
 * built once in the constructor. Each drop-down open collapses them all, then shows those the
 * layer's available display fields support, and adds only visible items to the gallery. A click
 * either opens the symbology dock pane, reuses a cached renderer, or asks the module to build a
 * new one. Layer removal, map close and TOC selection changes reset IsInitialized and empty the
 * gallery, so the next open rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3D.Symbology;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using PointCloudLayerRendererRes = ArcGIS.Desktop.Internal.Mapping.LocalResources.PointCloudLayerRendererRes;

namespace ArcGIS.Desktop.Analyst3D
{
  class PointCloudLayerSymbologyGalleryViewModel : Gallery
  {
    // the first call to OnDropDownOpened() will initialize the list of gallery items
    private bool _isInitialized = false;

    // layer for which point cloud renderer gallery is created
    private PointCloudLayer _selectedLayer = null;

    // all gallery items
    private List<PointCloudRendererGalleryItem> _allGalleryItems = new List<PointCloudRendererGalleryItem>();

    // list of display field names that can be used for stretch point cloud renderer
    private ObservableCollection<string> _allStretchDisplayFields = new ObservableCollection<string>();

    // list of display field names that can be used for unique values point cloud renderer
    private ObservableCollection<string> _allUniqueValueDisplayFields = new ObservableCollection<string>();

    // list of display field names that can be used for RGB point cloud renderer
    private ObservableCollection<string> _allRGBDisplayFields = new ObservableCollection<string>();

    // lock for display fields collections to avoid changing and refreshing the collections simultaneously
    private object _fieldsCollectionLock = new object();

    // TOC selection collection that SelectedLayersChanged is currently attached to
    private INotifyCollectionChanged _hookedSelectedLayers = null;

    /// <summary>
    /// Lets WPF bindings read the three field collections from other threads under
    /// _fieldsCollectionLock, subscribes to the events that invalidate the gallery, and builds the
    /// items. The gallery's ItemCollection stays empty until the first drop-down open.
    /// </summary>
    public PointCloudLayerSymbologyGalleryViewModel()
    {
      // synchronizes ObservableCollections to enable their access from multiple threads
      BindingOperations.EnableCollectionSynchronization(_allStretchDisplayFields, _fieldsCollectionLock);
      BindingOperations.EnableCollectionSynchronization(_allUniqueValueDisplayFields, _fieldsCollectionLock);
      BindingOperations.EnableCollectionSynchronization(_allRGBDisplayFields, _fieldsCollectionLock);

      // subscribe to map closed event
      MapClosedEvent.Subscribe(OnMapClosed, false);

      // subscribe to TOC selection changed event
      HookSelectedLayers();
      // The selection collection is read from the active TOC, so a change of active view must move
      // the selection handler to the new TOC.
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);

      // subscribe to TOC layer removed event
      LayersRemovedEvent.Subscribe(OnTOCLayerRemoved, false);

      // Create the gallery items
      CreateGalleryItems();
    }

    /// <summary>
    /// True once InitializeDropDown has filled the gallery for the current layer. The TOC, map and
    /// layer event handlers and Uninitialize set it back to false. While it is true, opening the
    /// drop-down skips fetching display fields again and clicks are handled.
    /// </summary>
    public bool IsInitialized
    {
      get { return _isInitialized; }
      private set { SetProperty(ref _isInitialized, value, () => IsInitialized); }
    }

    protected override async void OnDropDownOpened()
    {
      // Awaited before the base call so the visible items are already in the gallery when the base
      // handling runs.
      await InitializeDropDown();

      base.OnDropDownOpened();
    }

    /// <summary>
    /// Acts on the TOC's most recently selected layer rather than on _selectedLayer. Clicks before
    /// initialization and on anything other than a point cloud renderer item are ignored.
    /// </summary>
    protected override async void OnClick(object item)
    {
      // be sure gallery is initialized first before handling mouse click events
      if (!IsInitialized)
      {
        return;
      }

      try
      {
        // handle mouse click events for gallery items
        var selectedSymbolizerGalleryItem = item as PointCloudRendererGalleryItem;
        if (selectedSymbolizerGalleryItem == null)
        {
          return;
        }

        var selectedLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
        if (selectedLayer == null)
          throw new Exception("PointCloudLayerSymbologyGalleryViewModel:OnClick failed : selected TOC layer is null");

        var selectedPointCloudLayer = selectedLayer as PointCloudLayer;
        if (selectedPointCloudLayer == null)
          throw new Exception("PointCloudLayerSymbologyGalleryViewModel:OnClick failed : selected surface layer is null");

        var pane = FrameworkApplication.DockPaneManager.Find("esri_mapping_symbologyDockPane");
        if (pane == null)
          throw new Exception("PointCloudLayerSymbologyGalleryViewModel:OnClick failed : cannot find symbology dock pane");

        var symbologyDockPaneVM = pane as SymbologyDockPaneContentProvider;
        if (symbologyDockPaneVM == null)
          throw new Exception("PointCloudLayerSymbologyGalleryViewModel:OnClick failed : symbology dock pane view model is null");

        ArcGIS.Core.Internal.CIM.CIMPointCloudRenderer activeRenderer = await selectedPointCloudLayer.QueryRenderer();
        // A click on the renderer already in use only opens the dock pane. For example, with an
        // Elevation stretch renderer (no transform) active, both the elevation item and the
        // Stretch renderer-type item match, because both carry StretchRenderer, Elevation and
        // None.
        if (selectedPointCloudLayer.RendererType == selectedSymbolizerGalleryItem.RendererType &&
            String.Compare(activeRenderer.Field, selectedSymbolizerGalleryItem.Field) == 0 &&
            activeRenderer.FieldTransformType == selectedSymbolizerGalleryItem.FieldTransformType)
        {
          // Clicked on the same renderer, only then launch the symbology dock pane
          await Analyst3DModule.OnClick_ShowAnalyst3DLayerSymbologyDockPane();
        }
        else
        {
          // get the symbol layer symbollogy content provider
          var contentProvider = PointCloudLayerRendererUtils.GetLayerSymbologyContentProvider(selectedLayer);

          // Attribute items look up the cache by renderer type and display field. Renderer-type
          // items only ask for the active cache of that renderer type.
          bool bGroupAttributes = String.Compare(selectedSymbolizerGalleryItem.Group, PointCloudLayerRendererRes.GroupAttributes) == 0;
          bool bRendererCached = false;
          if (contentProvider != null)
          {
            // check if the renderer is already cached in memory
            PointCloudRendererCache rendererCache = null;
            if (bGroupAttributes)
            {
              // The display field comes from the item's field plus its transform. For the returns
              // item this is the Returns field with ReturnInfoToReturnNumber.
              string displayField = PointCloudLayerUtils.PointCloudRendererFields.FieldTranformToDisplayField(selectedSymbolizerGalleryItem.Field, selectedSymbolizerGalleryItem.FieldTransformType);
              contentProvider.RendererCacheManager.AdjustActiveRendererCache(selectedSymbolizerGalleryItem.RendererType, displayField, out rendererCache);
            }    
            else
              contentProvider.RendererCacheManager.TryGetActiveRendererCache(selectedSymbolizerGalleryItem.RendererType, out rendererCache);
            // A cache hit changes the layer's renderer directly, and no new renderer is built.
            if (rendererCache != null)
            {
              // update the renderer from cache without sending a message to symbology dock pane
              await contentProvider.RendererCacheManager.UpdateLayerRenderer(selectedPointCloudLayer, rendererCache.RendererType, contentProvider);

              bRendererCached = true;
            }
          }

          // With no provider or no cached renderer, a provider for this layer is created and shown
          // first when needed. Its symbol size algorithm starts from the active renderer's, and
          // then the module builds the renderer for the item's type, field and transform.
          if (!bRendererCached)
          {
            // create a new renderer for the selected gallery item
            // if the layer symbology pane isn't up yet, create the initial content
            // and show the initial content, then create the new renderer.
            if (contentProvider == null)
            {
              // create the layer symbology content provider
              contentProvider = new PointCloudLayerSymbologyContentProvider(selectedLayer);

              // set renderer visibility
              await contentProvider.SetRendererItemsVisibility();

              // show the initial symbology content
              symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), contentProvider);

              // when user selects a renderer from gallery when the layer symbol pane is not up, start with the active renderer's symbol size algorithm
              contentProvider.RendererCacheManager.SymbolSizeAlgorithm = activeRenderer.PointSizeAlgorithm;
            }

            // create a new renderer for the selected layer
            await Analyst3DModule.CreatePointCloudContentInSymbologyDockPane(selectedSymbolizerGalleryItem.RendererType, selectedSymbolizerGalleryItem.Field, selectedSymbolizerGalleryItem.FieldTransformType);          
          }
        }

        // clear the selection
        this.SelectedIndex = -1;
        // Leaves no gallery item selected after the click has been handled.
        this.SelectedItem = null;
      }
      catch (Exception e)
      {
        // The exceptions thrown above for a missing layer, pane or view model also land here. They
        // are only traced, so the click has no visible effect.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Detaches every handler the constructor attached, including the one on the hooked TOC
    /// selection collection, and empties the gallery.
    /// </summary>
    protected override void Uninitialize()
    {
      base.Uninitialize();

      // unsubscribe from map closed event
      MapClosedEvent.Unsubscribe(OnMapClosed);

      // unsubscribe from TOC selection changed event
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      if (_hookedSelectedLayers != null)
        _hookedSelectedLayers.CollectionChanged -= SelectedLayersChanged;
      _hookedSelectedLayers = null;

      // unsubscribe from TOC layer removed event
      LayersRemovedEvent.Unsubscribe(OnTOCLayerRemoved);

      if (_selectedLayer != null)
        _selectedLayer = null;

      if (this.ItemCollection != null)
        Clear();

      IsInitialized = false;
    }

    /// <summary>
    /// Runs on every drop-down open. It first collapses and removes all items, then rebuilds the
    /// visible set for the current layer. If the selected layer is not a point cloud layer, the
    /// method returns with the gallery empty and IsInitialized unchanged.
    /// </summary>
    private async Task InitializeDropDown()
    {
      try
      {
        ResetGalleryItems();

        _selectedLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as PointCloudLayer;
        if (_selectedLayer == null)
          return;

        var selectedPointCloudLayer = _selectedLayer;
        if (selectedPointCloudLayer == null)
          return;

        // update display fields
        if (!IsInitialized)
        {
          // Display fields are fetched only while not initialized; later opens reuse the stored
          // collections. The three queries run one after another.
          ObservableCollection<string> stretchDisplayFields = await PointCloudLayerUtils.GetAvailableDisplayFields(Project.Current.GetID(), selectedPointCloudLayer.URI, PointCloudRendererType.StretchRenderer);
          ObservableCollection<string> uniqueValueDisplayFields = await PointCloudLayerUtils.GetAvailableDisplayFields(Project.Current.GetID(), selectedPointCloudLayer.URI, PointCloudRendererType.UniqueValueRenderer);
          ObservableCollection<string> rgbDisplayFields = await PointCloudLayerUtils.GetAvailableDisplayFields(Project.Current.GetID(), selectedPointCloudLayer.URI, PointCloudRendererType.RGBRenderer);

          // Clearing and replacing the field collections happens under the same lock that the
          // bindings use.
          lock (_fieldsCollectionLock)
          {
            if (_allStretchDisplayFields != null)
              _allStretchDisplayFields.Clear();
            if (_allUniqueValueDisplayFields != null)
              _allUniqueValueDisplayFields.Clear();
            if (_allRGBDisplayFields != null)
              _allRGBDisplayFields.Clear();

            // Each collection is replaced by a copy. A null query result gives null, and the
            // visibility checks below then skip that renderer type, so its attribute items stay
            // collapsed.
            _allStretchDisplayFields = DeepCopyCollection(stretchDisplayFields);
            _allUniqueValueDisplayFields = DeepCopyCollection(uniqueValueDisplayFields);
            _allRGBDisplayFields = DeepCopyCollection(rgbDisplayFields);
          }
        }

        // set the availability/visibility of gallery item based on available field types
        foreach (var currentVisibleItems in _allGalleryItems)
        {
          currentVisibleItems.IsSelected = false;
          // Renderer-type items are always shown; attribute items are shown only when their
          // display field is available.
          if (String.Compare(currentVisibleItems.Group, PointCloudLayerRendererRes.GroupRendererTypes) == 0)
          {
              currentVisibleItems.Visible = Visibility.Visible;
          }
          else if (currentVisibleItems.RendererType == PointCloudRendererType.StretchRenderer && _allStretchDisplayFields != null)
          {
            // Example: the elevation item becomes visible only if the stretch display fields
            // contain the Elevation display field; the intensity item needs the Intensity display
            // field.
            if (String.Compare(currentVisibleItems.Field, PointCloudLayerUtils.PointCloudRendererFields.Elevation) == 0)
            {
              var f = _allStretchDisplayFields.Where(F => String.Compare(F, PointCloudLayerUtils.PointCloudRendererDisplayFields.Elevation) == 0).FirstOrDefault();
              if (f != null)
                currentVisibleItems.Visible = Visibility.Visible;
            }
            else if (String.Compare(currentVisibleItems.Field, PointCloudLayerUtils.PointCloudRendererFields.Intensity) == 0)
            {
              var f = _allStretchDisplayFields.Where(F => String.Compare(F, PointCloudLayerUtils.PointCloudRendererDisplayFields.Intensity) == 0).FirstOrDefault();
              if (f != null)
                currentVisibleItems.Visible = Visibility.Visible;
            }
          }
          else if (currentVisibleItems.RendererType == PointCloudRendererType.UniqueValueRenderer && _allUniqueValueDisplayFields != null)
          {
            if (String.Compare(currentVisibleItems.Field, PointCloudLayerUtils.PointCloudRendererFields.ClassCode) == 0)
            {
              var f = _allUniqueValueDisplayFields.Where(F => String.Compare(F, PointCloudLayerUtils.PointCloudRendererDisplayFields.ClassCode) == 0).FirstOrDefault();
              if (f != null)
                currentVisibleItems.Visible = Visibility.Visible;
            }
            else if (String.Compare(currentVisibleItems.Field, PointCloudLayerUtils.PointCloudRendererFields.Returns) == 0)
            {
              // The returns item is matched on the ReturnNumber display field, not on a field
              // named Returns.
              var f = _allUniqueValueDisplayFields.Where(F => String.Compare(F, PointCloudLayerUtils.PointCloudRendererDisplayFields.ReturnNumber) == 0).FirstOrDefault();
              if (f != null)
                currentVisibleItems.Visible = Visibility.Visible;
            }
          }
          else if (currentVisibleItems.RendererType == PointCloudRendererType.RGBRenderer && _allRGBDisplayFields != null)
          {
            if (String.Compare(currentVisibleItems.Field, PointCloudLayerUtils.PointCloudRendererFields.RGB) == 0)
            {
              var f = _allRGBDisplayFields.Where(F => String.Compare(F, PointCloudLayerUtils.PointCloudRendererDisplayFields.RGB) == 0).FirstOrDefault();
              if (f != null)
                currentVisibleItems.Visible = Visibility.Visible;
            }
          }
        }

        string allGroups = null;
        // add the gallery items to gallery
        Clear();
        // Items are added in _allGalleryItems order, which places the five attribute items before
        // the three renderer-type items.
        foreach (var item in _allGalleryItems)
        {
          if (item.Visible != Visibility.Visible)
            continue;

          if (String.IsNullOrEmpty(allGroups))
            allGroups = item.Group;
          else
            allGroups += ", " + item.Group;

          Add(item);
        }

        // clear the selection
        this.SelectedIndex = -1;
        this.SelectedItem = null;

        // Reached only when nothing threw. After an exception IsInitialized stays false, so the
        // next open fetches the fields again.
        IsInitialized = true;
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- SymbolizerTemplateGalleryViewModel : Initialize ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- SymbolizerTemplateGalleryViewModel : Initialize ---");
      }
    }

    /// <summary>
    /// Builds the fixed set of eight items. Their Field and FieldTransformType values are what
    /// OnClick compares against the active renderer and passes on when it creates a renderer.
    /// </summary>
    private void CreateGalleryItems()
    {
      string dispElevPoints = SurfaceLayerRendererUtils.DescriptionElevationPoints;
      PointCloudRendererGalleryItem elevPoint = new PointCloudRendererGalleryItem(dispElevPoints, @"pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/LasElevationStretch32.png", PointCloudLayerRendererRes.GroupAttributes, string.Empty, PointCloudRendererType.StretchRenderer, PointCloudLayerUtils.PointCloudRendererFields.Elevation, PointCloudFieldTransformType.None);

      string dispClassifiationPoints = SurfaceLayerRendererUtils.DescriptionClassificationPoints;
      PointCloudRendererGalleryItem classCodePoint = new PointCloudRendererGalleryItem(dispClassifiationPoints, @"pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/LasClass32.png", PointCloudLayerRendererRes.GroupAttributes, string.Empty, PointCloudRendererType.UniqueValueRenderer, PointCloudLayerUtils.PointCloudRendererFields.ClassCode, PointCloudFieldTransformType.None);

      string dispReturnPoints = SurfaceLayerRendererUtils.DescriptionReturnPoints;
      PointCloudRendererGalleryItem returnPoint = new PointCloudRendererGalleryItem(dispReturnPoints, @"pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/LasReturn32.png", PointCloudLayerRendererRes.GroupAttributes, string.Empty, PointCloudRendererType.UniqueValueRenderer, PointCloudLayerUtils.PointCloudRendererFields.Returns, PointCloudFieldTransformType.ReturnInfoToReturnNumber);
   
      string dispRGBPoints = SurfaceLayerRendererUtils.DescriptionRGBPoints;
      PointCloudRendererGalleryItem rgbPoint = new PointCloudRendererGalleryItem(dispRGBPoints, @"pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/LasRGB32.png", PointCloudLayerRendererRes.GroupAttributes, string.Empty, PointCloudRendererType.RGBRenderer, PointCloudLayerUtils.PointCloudRendererFields.RGB, PointCloudFieldTransformType.None);

      string dispIntensityPoints = SurfaceLayerRendererUtils.DescriptionIntensityPoints;
      PointCloudRendererGalleryItem intensityPoint = new PointCloudRendererGalleryItem(dispIntensityPoints, @"pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/LasIntensity32.png", PointCloudLayerRendererRes.GroupAttributes, string.Empty, PointCloudRendererType.StretchRenderer, PointCloudLayerUtils.PointCloudRendererFields.Intensity, PointCloudFieldTransformType.None);

      string dispStretchRenderer = PointCloudLayerRendererRes.StretchSymbolizerHeading;
      // Renderer-type items carry default fields: Stretch and Class Breaks use Elevation, and
      // Unique Values uses ClassCode.
      PointCloudRendererGalleryItem stretchRendererType = new PointCloudRendererGalleryItem(dispStretchRenderer, @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RasterRendererStretched32.png", PointCloudLayerRendererRes.GroupRendererTypes, string.Empty, PointCloudRendererType.StretchRenderer, PointCloudLayerUtils.PointCloudRendererFields.Elevation, PointCloudFieldTransformType.None);

      string dispClassifyRenderer = PointCloudLayerRendererRes.ClassifySymbolizerHeading;
      PointCloudRendererGalleryItem classBreaksRendererType = new PointCloudRendererGalleryItem(dispClassifyRenderer, @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RasterRendererClassified32.png", PointCloudLayerRendererRes.GroupRendererTypes, string.Empty, PointCloudRendererType.ClassBreaksRenderer, PointCloudLayerUtils.PointCloudRendererFields.Elevation, PointCloudFieldTransformType.None);

      string dispUniqueValuesRenderer = PointCloudLayerRendererRes.UniqueValuesSymbolizerHeading;
      PointCloudRendererGalleryItem uniqueValuesRendererType = new PointCloudRendererGalleryItem(dispUniqueValuesRenderer, @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RasterRendererUniqueValues32.png", PointCloudLayerRendererRes.GroupRendererTypes, string.Empty, PointCloudRendererType.UniqueValueRenderer, PointCloudLayerUtils.PointCloudRendererFields.ClassCode, PointCloudFieldTransformType.None);

      // This order sets the display order in the gallery.
      _allGalleryItems.Add(elevPoint);
      _allGalleryItems.Add(classCodePoint);
      _allGalleryItems.Add(returnPoint);
      _allGalleryItems.Add(rgbPoint);
      _allGalleryItems.Add(intensityPoint);
      _allGalleryItems.Add(stretchRendererType);
      _allGalleryItems.Add(classBreaksRendererType);
      _allGalleryItems.Add(uniqueValuesRendererType);
    }

    /// <summary>
    /// Collapses every item so that InitializeDropDown has to make each one visible again
    /// explicitly.
    /// </summary>
    private void ResetGalleryItems()
    {
      this.SelectedIndex = -1;
      this.SelectedItem = null;

      foreach (var item in _allGalleryItems)
      {
        item.IsSelected = false;
        item.Visible = Visibility.Collapsed;
      }

      Clear();
    }

    /// <summary>
    /// When a gallery layer is held, the gallery resets only if that exact layer instance is among
    /// the removed layers. With no layer held, any removal resets the gallery.
    /// </summary>
    private void OnTOCLayerRemoved(LayerEventsArgs obj)
    {
      if (obj == null || obj.Layers == null)
        return;

      if (_selectedLayer != null)
      {
        var l = obj.Layers.SingleOrDefault(val => _selectedLayer == val);
        if (l == null)
          return;
        _selectedLayer = null;
      }

      if (this.ItemCollection != null)
        Clear();

      IsInitialized = false;
    }

    /// <summary>
    /// Resets only when the closed map is the map of the gallery's layer, with maps matched by URI.
    /// </summary>
    private void OnMapClosed(MapClosedEventArgs obj)
    {
      if (obj == null || obj.MapPane == null || obj.MapPane.MapView == null || obj.MapPane.MapView.Map == null)
        return;

      var map = obj.MapPane.MapView.Map;
      if (_selectedLayer == null)
        return;

      if (_selectedLayer.Map.URI != map.URI)
        return;

      _selectedLayer = null;
      if (this.ItemCollection != null)
        Clear();

      IsInitialized = false;
    }

    /// <summary>
    /// Resets the gallery if another layer in the TOC is selected.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // The layer is compared by reference. Reselecting the same layer keeps the gallery; any
      // other most recently selected layer (or none) empties it and forces a rebuild on the next
      // open.
      if (_selectedLayer == Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer)
        return;

      this.SelectedIndex = -1;
      this.SelectedItem = null;
      Clear();

      IsInitialized = false;
    }

    /// <summary>
    /// Moves the selection handler to the selection collection of the current TOC.
    /// </summary>
    private void HookSelectedLayers()
    {
      // Reattaches SelectedLayersChanged to the active TOC's selection collection. The reference
      // check avoids subscribing twice to the same collection, and the old collection is unhooked
      // before the new one is stored.
      var toc = Analyst3DModule.MappingInternal.ActiveTOC;
      INotifyCollectionChanged layers = toc != null ? toc.SelectedLayers : null;
      if (ReferenceEquals(_hookedSelectedLayers, layers))
        return;
      if (_hookedSelectedLayers != null)
        _hookedSelectedLayers.CollectionChanged -= SelectedLayersChanged;
      _hookedSelectedLayers = layers;
      if (_hookedSelectedLayers != null)
        _hookedSelectedLayers.CollectionChanged += SelectedLayersChanged;
    }

    /// <summary>
    /// Follows the active view so selection changes of its TOC are observed.
    /// </summary>
    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
    {
      // SelectedLayersChanged is called directly because the new TOC may already have a different
      // layer selected. Its arguments are not read, so null is passed.
      HookSelectedLayers();
      if (_hookedSelectedLayers != null)
        SelectedLayersChanged(_hookedSelectedLayers, null);
    }

    /// <summary>
    /// Copies each element by its Clone method. A null source gives null rather than an empty
    /// collection.
    /// </summary>
    private static ObservableCollection<T> DeepCopyCollection<T>(IEnumerable<T> list) where T : ICloneable
    {
      return list != null ? new ObservableCollection<T>(list.Select(x => (T)x.Clone())) : null;
    }
  }
}
