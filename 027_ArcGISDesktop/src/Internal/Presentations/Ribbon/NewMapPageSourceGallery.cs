using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
  /// <summary>
  /// Gallery for inserting a new map page built from an existing map. It never creates a new map.
  /// </summary>
  internal class NewMapPageSourceGallery : MapGalleryBase
  {
    /// <summary>
    /// Constructor
    /// </summary>
    protected NewMapPageSourceGallery()
        : base(false, true, true, false, true, true)
    {
      // Only this constructor subscribes to map view changes. Uninitialize unsubscribes
      // regardless.
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="viewingModeFilter"></param>
    /// <param name="includeViews"></param>
    /// <param name="includeBookmarks"></param>
    /// <param name="showNone"></param>
    /// <param name="showDefault"></param>
    /// <param name="updateRibbon"></param>
    public NewMapPageSourceGallery(bool viewingModeFilter = false, bool includeViews = false, bool includeBookmarks = false, bool showNone = true, bool showDefault = true, bool updateRibbon = true)
        : base(viewingModeFilter, includeViews, includeBookmarks, showNone, showDefault, updateRibbon)
    {
    }

    /// <summary>
    /// Override to stop listening for active map view changes
    /// </summary>
    protected override void Uninitialize()
    {
      base.Uninitialize();
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);
    }

    private void OnActiveMapChanged(ActiveMapViewChangedEventArgs e)
    {
      // Switching away to no map view does not refresh the gallery.
      if (e.IncomingView == null)
        return;

      RefreshAsync();
    }

    /// <summary>
    /// Override to return nothing(no new maps)
    /// </summary>
    /// <returns></returns>
    public override Task<MapItem> QueryAsync()
    {
      return Task.FromResult<MapItem>(null);
    }

    /// <summary>
    /// Override to fill items from the last query
    /// </summary>
    /// <returns></returns>
    protected override async Task Fill()
    {
      await base.Fill();

      // refresh time awareness for the queries       
      var mapPaths = ItemCollection.Where(item => !string.IsNullOrEmpty(((item as MapItem)?.MapPath)))
                                    .Select(item => item as MapItem).ToList();
      // Only items with a map path are passed on.
      PresentationUtils.UpdateMapTimeRangeAwareness(mapPaths);
    }

    /// <summary>
    /// Override to apply the query result to insert a new map page to the presentation
    /// </summary>
    /// <param name="mapItem"></param>
    /// <returns></returns>
    public override async Task ApplyAsync(MapItem mapItem)
    {
      {
        if (mapItem == null)
          return;
      }

      var uri = PresentationsModule.ActivePresentationURI;
      var vm = PresentationsModule.ActiveVM;
      if (vm?.OperationManager == null || string.IsNullOrEmpty(uri) || string.IsNullOrEmpty(vm?.PageGraphicsMap?.URI))
        return;

      var operationManager = vm.OperationManager;

      // Insert at the end by default
      var insertPos = int.MaxValue - 1;
      if (vm.ActivePage != null)
        insertPos = vm.Presentation.GetPageIndex(vm.ActivePage);

      var opName = string.Format(PresentationRes.InsertPageFmt, PresentationRes.MapPage);

      // Insert the map page after the active page
      insertPos += 1;

      // Force page nav mode to avoid map extents updating issue
      if (vm.IsMapPage && !vm.IsPageNavigationMode)
        await vm.SetPageNavigationMode(true);

      await QueuedTask.Run(() =>
      {
        // Retrieve the current project id
        var id = Project.Current?.GetID() ?? -1;
        // The project id is read on the QueuedTask. If there is no current project, the insert is
        // skipped.
        if (id < 0)
          return;

        var mapPage = PresentationUtils.CreateMapPage(vm.Presentation, mapItem);
        if (mapPage == null)
          return;

        var op = PresentationOperationFactory.CreateInsertPagesOperation(id, vm.Presentation, opName, new CIMPresentationPage[] { mapPage }, insertPos, null);
        operationManager.Do(op);
      });
    }

    protected override void OnMapItemsCreated(System.Collections.ObjectModel.ObservableCollection<object> items)
    {
      foreach (var item in items)
        PresentationUtils.UpdateMapGalleryItemToolTip(item as MapItem);
    }
  }
}
