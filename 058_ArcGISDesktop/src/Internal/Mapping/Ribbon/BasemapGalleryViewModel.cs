/*
 * Keeps a master list of basemap items, online ones from the portal query and local ones from the
 * project's basemap map items, and shows the subset that suits the active view. Opening the
 * dropdown fills the list: online items are queried only while none are held, and local items are
 * rebuilt on every opening. Signing on or changing the active portal empties everything so the
 * next opening queries again, while a change of active view only refilters the master list. A
 * click notes masking layers used by the current basemap, applies the chosen basemap through an
 * operation, then offers to move that masking onto the new basemap's layers.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.MaskingAndModification;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Mapping.Events;
using System.IO;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class BasemapGalleryViewModel : Gallery
  {
    /// <summary>
    /// Master list of every loaded item, including 3D items hidden from a 2D map; the visible
    /// gallery is a filtered copy, and IsCIMBasemap separates local items from online ones.
    /// </summary>
    List<BasemapGalleryItemViewModel> _allItems = new List<BasemapGalleryItemViewModel>();

    public BasemapGalleryViewModel()
    {
      AGOLSignOnEvent.Subscribe(OnSignedIntoPortal);
      ActivePortalChangeEvent.Subscribe(OnActivePortalChanged);

      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
    }

    /// <summary>
    /// Emptying the master list matters because AddOnlineItems queries only when it holds no online
    /// item, so after this the next dropdown opening queries the new portal.
    /// </summary>
    private void Reset()
    {
      this._allItems.Clear();
      this.SelectedIndex = -1;
      this.ClearSelection();
      Clear();
    }

    private void OnActivePortalChanged(ActivePortalChangeEventArgs obj)
    {
      Reset();
    }

    private void OnSignedIntoPortal(AGOLSignOnEventArgs obj)
    {
      Reset();
    }

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
    {
      var view = e.IncomingView;
      // With no incoming map view or no map, the gallery keeps what it already shows.
      if (view?.Map == null)
        return;

      //Clear the remnants from the previous view.
      this.SelectedIndex = -1;
      this.ClearSelection();
      Clear();

      // Items are refiltered from the master list rather than queried again; a scene shows every
      // item, while a 2D map shows only those whose Is3DBasemap is false.
      bool show3DBM = view.Map.MapType == MapType.Scene;
      foreach (var item in this._allItems)
      {
        if (show3DBM || !item.Is3DBasemap)
          this.Add(item);
      }
    }

    /// <summary>
    /// Called when [drop down opened]. Override base to query AGOL for basemaps
    /// </summary>
    protected override async void OnDropDownOpened()
    {
      // The failure flag is cleared first so a message from an earlier failed opening does not
      // persist if loading now succeeds.
      this.HasFailedToLoadItems = false;
      base.OnDropDownOpened();
      try
      {
        await AddOnlineItems();
      }
      catch
      {
        //swallow for now
      }
      // Separate try blocks let local items still load when the online query throws, and the other
      // way round.
      try
      {
        AddLocalItems();
      }
      catch
      {
        //swallow for now
      }
      // The gallery is marked as failed only if both attempts together left it with no items.
      if (this.ItemCollection == null || this.ItemCollection.Count == 0)
      {
        this.HasFailedToLoadItems = true;
        this.LoadingMessage = MapPropertyManagerRes.NoBasemapsAvailable;
      }
    }

    /// <summary>
    /// Adds local items / it should be fast(synchronous) enough to add local items on the context ui  thread
    /// </summary>
    public void AddLocalItems()
    {
      //Remove the local items...we will overwrite them.
      foreach (var item in this._allItems.Where(p => p.IsCIMBasemap).ToList())
      {
        // ToList takes a copy, so removing from _allItems inside the loop does not break its
        // enumeration; local items leave both the gallery and the master list so re-adding them
        // does not create duplicates.
        this.Remove(item);
        this._allItems.Remove(item);
      }

      if (Project.Current == null)
        return;

      //Add from Local .basemap files in the project home basemaps folder.
      MapContainer basemapContainer = ((IInternalProject)Project.Current).GetProjectItemContainer("Map") as MapContainer;
      if (basemapContainer == null)
        return;

      // Only map items whose type ID is "cim_map_basemap" become gallery items, and all of them go
      // into the 2D group.
      foreach (var mapItem in basemapContainer.Where(x => ((IItemInternal)x).ItemInfoValue.typeID == "cim_map_basemap"))
      {
        var newBasemapGalleryItem = new BasemapGalleryItemViewModel(mapItem as MapProjectItem, MapSceneDefaultsRes.Basemap2DGroup);
        this.Add(newBasemapGalleryItem);
        this._allItems.Add(newBasemapGalleryItem);
        // The returned task is not awaited, so the item appears at once and its thumbnail fills in
        // when the lookup finishes.
        GetLocalBasemapPreviewImage(newBasemapGalleryItem);
      }
    }

    /// <summary>
    /// Queries the online basemaps and adds them, unless they were already added.
    /// </summary>
    public async Task AddOnlineItems()
    {
      // Once any online item is held, later openings skip the query; if it returns null or
      // nothing, the next opening tries again.
      if (!this._allItems.Any(p => !p.IsCIMBasemap))
      {
        List<IOnlineItemInterop> galleryItems = await OnlineBasemapItemsFactory.QueryItems();

        if (galleryItems != null)
        {
          // Visibility uses the map type of the view active at query time, and later view changes
          // are handled by OnActiveMapViewChanged.
          bool is3DMap = ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal?.Map?.MapType == MapType.Scene;
          foreach (var onlineItem in galleryItems)
          {
            string group = onlineItem.GetIs2DBasemap() ? MapSceneDefaultsRes.Basemap2DGroup : MapSceneDefaultsRes.Basemap3DGroup;
            var newBasemapGalleryItem = new BasemapGalleryItemViewModel(onlineItem, group);
            if (onlineItem.GetIs2DBasemap() || is3DMap) // Only show the 2D one's in a regular 2D map.
              this.Add(newBasemapGalleryItem);
            
            // Every item enters the master list even when hidden, so a later switch to a scene can
            // show the 3D ones.
            this._allItems.Add(newBasemapGalleryItem);

            // A thumbnail file already on disk is used directly; otherwise a download is requested
            // unless the application is in test mode, and any exception from that request is
            // ignored.
            if (File.Exists(newBasemapGalleryItem.ThumbnailPath))
            {
              newBasemapGalleryItem.RefreshPreviewImage();
            }
            else if (!FrameworkApplication.TestMode)
            {
              //If the image hasn't been downloaded, then download it - this happens on first installation
              try
              {
                ArcGIS.Desktop.Mapping.MappingModule.DownloadBasemapGalleryItemImageAsync(newBasemapGalleryItem.ThumbnailQuery,
                                                                                          newBasemapGalleryItem.ThumbnailPath,
                                                                                          newBasemapGalleryItem.ItemIdOrURL,
                                                                                          newBasemapGalleryItem);
              }
              catch
              {
              }
            }            
          }
        }
      }
    }

    protected override async void OnClick(object item)
    {
      //Apply the basemap.
      try
      {
        MapViewInternal activeMapView = ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal;
        if (activeMapView == null)
          return;

        // Masking layers are gathered from the basemap layers present before the update so they
        // can be offered for transfer once the new basemap is in place.
        GetMaskingAndModificationLayers(out List<Layer> maskingLayers, out List<Layer> modificationLayers);

        BasemapGalleryItemViewModel basemapItem = item as BasemapGalleryItemViewModel;
        using (var progSource = new ProgressorSource(Internal.Mapping.Properties.Resources.UpdatingBasemapLayer, false))
        {
          Operation updateBasemap = null;

          // Local items are applied from their basemap project item, while online items pass
          // Basemap.None together with the item's ID or URL.
          if (basemapItem.IsCIMBasemap)
          {
            updateBasemap = new UpdateBasemapLayersFromBasemapOperation(activeMapView.Map, basemapItem.ItemIdOrURL, progSource.Progressor);
          }
          else
          {
            updateBasemap = new UpdateBasemapOperation(activeMapView.Map,
            ArcGIS.Desktop.Mapping.Basemap.None,
            basemapItem.ItemIdOrURL,
            progSource.Progressor);
          }

          await activeMapView.Map.DoOperation(updateBasemap);
        }

        // This runs after the using block, so the progressor is disposed before the transfer
        // dialog appears.
        await ApplyMaskingAndModifications(maskingLayers, modificationLayers);
      }
      catch
      {
        //nothing much we can do..just swallow
      }
      // The selection is cleared after every click, whether or not applying the basemap succeeded.
      SelectedIndex = -1;
    }

    /// <summary>
    /// Only maskingLayers is filled; modificationLayers is handed back as a new empty list, and
    /// both are empty when there is no active map view.
    /// </summary>
    private void GetMaskingAndModificationLayers(out List<Layer> maskingLayers, out List<Layer> modificationLayers)
    {
      maskingLayers = new List<Layer>();
      modificationLayers = new List<Layer>();

      var view = ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal;
      if (view == null)
        return;

      var flattened = view.Map.GetLayersAsFlattenedList();
      //Collect potential masking layers and their masking layer
      foreach(var layer in flattened.Where(p => p.MapLayerType == MapLayerType.BasemapTopReference || p.MapLayerType == MapLayerType.BasemapBackground))
      {
        if(layer is FeatureSceneLayer fsl)
        {
          if (fsl.HasMaskingLayer)
          { 
            // The masking layer is looked up by URI across the whole flattened map, and a layer
            // whose masking layer is not in the map adds nothing.
            var maskingLayer = flattened.FirstOrDefault(p => p.URI == fsl.MaskingLayerURI);
            if (maskingLayer != null)
            {
              maskingLayers.Add(maskingLayer);
            }
          }
        }
      }
    }

    async Task ApplyMaskingAndModifications(List<Layer> maskingLayers, List<Layer> modificationLayers)
    {
      // A null list gives a lifted comparison result of null, so a null list counts the same as an
      // empty one, and the method returns when both are null or empty.
      if ((maskingLayers?.Count > 0 || modificationLayers?.Count > 0) == false)
        return;

      var view = ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal;
      if (view == null)
        return;

      // Candidates are the basemap reference and background feature scene layers in the map after
      // the basemap update.
      var candidateLayers = view.Map.GetLayersAsFlattenedList().Where(p => (p.MapLayerType == MapLayerType.BasemapTopReference || p.MapLayerType == MapLayerType.BasemapBackground) && p is FeatureSceneLayer);

      if (candidateLayers.Count() == 0)
        return;

      var vm = new TransferMaskingAndModificationViewModel();
      try
      {
        await vm.InitializeAsync(candidateLayers.ToList(), maskingLayers, modificationLayers);

        DialogManager.ShowDialog(vm);
        // The dialog is modal, and any result other than true, including a cancel, ends without
        // changes.
        if (vm.DialogResult != true)
          return;

        // Transfers whose selected option has no path are dropped, since there is nothing to apply
        // for them.
        var transfers = vm.Transfers.Where(p => !String.IsNullOrEmpty(p.SelectedOption.Path));

        //Bail if there are no candidates.
        if (transfers.Count() == 0)
          return;

        var layers = transfers.Select(p => p.Basemap).ToArray();
        // layers and paths are built from the same sequence, so each path lines up by index with
        // its basemap layer.
        var paths  = transfers.Select(p => p.SelectedOption.Path).ToArray();

        var op = new Internal.Mapping.Operations.ApplyMaskOrModificationOperation(view.Map, layers, paths);
        await view.Map.OperationManager.DoAsync(op);
      }
      finally
      {
        // The finally block disposes the view model whether the dialog was cancelled, the transfer
        // applied or an exception thrown.
        vm?.Dispose();
      }
    }

    protected override void Uninitialize()
    {
      // Unsubscribes the same three handlers the constructor subscribed.
      AGOLSignOnEvent.Unsubscribe(OnSignedIntoPortal);
      ActivePortalChangeEvent.Unsubscribe(OnActivePortalChanged);
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);

      base.Uninitialize();
    }

    /// <summary>
    /// Gets a thumbnail for local .basemap items. If the basemap package was exported from ArcGIS Pro then the package contains the thumbnail image
    /// otherwise an image is downloaded from one of the basemaps in the collection. This routine tries to be as efficient as possible, with the goal of 
    /// only fetching the image once, even on additional sessions.
    /// </summary>
    /// <param name="galleryItem"></param>
    public async Task GetLocalBasemapPreviewImage(BasemapGalleryItemViewModel galleryItem)
    {
      // Waits for the thumbnail file name of the local basemap project item, then hands it to the
      // item to refresh its preview.
      string fileName = await OnlineBasemapItemsFactory.GetLocalBasemapThumbnailFromProjectItem(galleryItem.LocalBasemapProjectItem);

      galleryItem.RefreshPreviewImage(fileName);
    }
  }
}
