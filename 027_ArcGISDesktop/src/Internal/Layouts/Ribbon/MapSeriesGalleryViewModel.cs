/*
 * Ribbon gallery for choosing the active layout's map series type: none, spatial, bookmark or
 * thematic. Layout events and active layout view changes both lead to Refresh, which selects the
 * item matching the layout's current series type and copies its image to the gallery and to the
 * cached plug-in wrapper. The item list is built on the first drop-down open, refreshed on the
 * queued task and re-added to the gallery on every open, while `_items` keeps the same objects. A
 * click may first ask for confirmation, then sets the layout's series type and either clears the
 * series or opens the series properties. `IsInitialized` and `_selecting` make OnClick ignore
 * selection changes that the code makes itself.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class MapSeriesGalleryViewModel : Gallery
  {
    /// <summary>
    /// Cached wrapper, filled by the first read of Parent and reused after that.
    /// </summary>
    private IPlugInWrapper _parent;

    private bool _initialized = false;
    /// <summary>
    /// True only while OnDropDownOpened assigns SelectedItem itself, so OnClick returns early if it
    /// runs during that assignment.
    /// </summary>
    private bool _selecting = false;

    /// <summary>
    /// Built once by GetItems in InitItemsAsync and reused afterwards; null until the drop-down has
    /// first opened, which Refresh and IsEnabled both allow for.
    /// </summary>
    private System.Collections.ObjectModel.ObservableCollection<MapSeriesGalleryItem> _items;

    private IPlugInWrapper Parent
    {
      get
      {
        if (_parent == null)
        {
          _parent = FrameworkApplication.GetPlugInWrapper("esri_layouts_defineSeries", true);
        }

        return _parent;
      }
    }

    internal MapSeriesGalleryViewModel()
    {
      AlwaysFireOnClick = true;

      // Both handlers end in Refresh, so the selection and icons follow the layout's series type;
      // the finalizer removes both subscriptions.
      LayoutEvent.Subscribe(OnLayoutEvent, false);
      Events.ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutChanged, false);
    }

    ~MapSeriesGalleryViewModel()
    {
      LayoutEvent.Unsubscribe(OnLayoutEvent);
      Events.ActiveLayoutViewChangedEvent.Unsubscribe(OnActiveLayoutChanged);
    }

    private void OnLayoutEvent(LayoutEventArgs args)
    {
      // Only the Default and MapSeriesRefreshed hints refresh; other hints, and null args (which
      // give a null hint), are ignored. A null layout makes Refresh use the active view's layout.
      switch (args?.Hint)
      {
        case LayoutEventHint.Default:
        case LayoutEventHint.MapSeriesRefreshed:
          Refresh(args?.Layout);
          break;
      }
    }

    private void OnActiveLayoutChanged(LayoutViewEventArgs args)
    {
      if (args == null || args.LayoutView == null || args.LayoutView.Layout == null)
      {
        return;
      }

      Refresh(args.LayoutView.Layout);
    }

    /// <summary>
    /// Uses the active layout view's layout when none is passed, and does nothing if that is
    /// missing too. IsInitialized stays false while selection and images change, so OnClick ignores
    /// them.
    /// </summary>
    private void Refresh(ArcGIS.Desktop.Layouts.Layout layout)
    {
      if (layout == null)
      {
        layout = ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView?.Layout;
      }

      if (layout == null)
      {
        return;
      }

      ArcGIS.Desktop.Layouts.MapSeriesType type = ArcGIS.Desktop.Layouts.MapSeries.QueryType(layout.MapSeries);

      IsInitialized = false;

      ImageSource image;
      if (this._items != null)
      {
        foreach (MapSeriesGalleryItem item in this._items)
        {
          if (item.Type == type)
          {
            // The first item whose type matches wins; if none matches, SelectedItem keeps its
            // previous value.
            SelectedItem = item;

            image = item.Image;
            SmallImage = image;
            LargeImage = image;

            break;
          }
        }
      }

      // Runs even when the loop found no match, so a selection left from an earlier refresh still
      // sets the wrapper's icons.
      if (SelectedItem != null)
      {
        image = (SelectedItem as MapSeriesGalleryItem).Image;
        Parent.SmallImage = image;
        Parent.LargeImage = image;
      }

      IsInitialized = true;
    }

    public bool IsInitialized
    {
      get
      {
        return _initialized;
      }
      private set
      {
        SetProperty(ref _initialized, value, () => IsInitialized);
      }
    }

    /// <summary>
    /// False until the item list exists, then true if at least one item reports itself enabled.
    /// </summary>
    internal bool IsEnabled
    {
      get
      {
        System.Collections.ObjectModel.ObservableCollection<MapSeriesGalleryItem> items = this._items;
        if (items == null)
        {
          return false;
        }

        return items.Any(i => i.IsEnabled);
      }
    }

    protected override void OnUpdate()
    {
      Enabled = IsEnabled;
    }

    /// <summary>
    /// Items are rebuilt and their state refreshed before anything is selected, so enabled states
    /// match the layout at open time. With no active layout view, the type stays NoneSeries and the
    /// None item is selected.
    /// </summary>
    protected async override void OnDropDownOpened()
    {
      base.OnDropDownOpened();

      // refresh state of available items
      await InitItemsAsync();

      ArcGIS.Desktop.Layouts.MapSeriesType type = ArcGIS.Desktop.Layouts.MapSeriesType.NoneSeries;
      if (ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView != null)
      {
        type = ArcGIS.Desktop.Layouts.MapSeries.QueryType(ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView.Layout.MapSeries);
      }

      // There is no break, but GetItems creates one item per type, so at most one item is
      // selected.
      foreach (MapSeriesGalleryItem item in this._items)
      {
        if (item.Type == type)
        {
          _selecting = true;
          SelectedItem = item;
          _selecting = false;
        }
      }
    }

    // shows the chosen map series properties or remove existing map series
    protected async override void OnClick(object item)
    {
      // Skips clicks made during Refresh and clicks after Uninitialize until InitItemsAsync runs
      // again.
      if (!IsInitialized || _selecting)
      {
        return;
      }

      // don't allow this gallery without an active layout
      if (ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView == null)
      {
        return;
      }

      ArcGIS.Desktop.Layouts.Layout layout = ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView.Layout;

      MapSeriesGalleryItem galleryItem = item as MapSeriesGalleryItem;

      if (galleryItem == null)
      {
        return;
      }

      Dialogs.ReplaceMapFrameDialogViewModel replaceDialog = null;

      //check if the map doesn't support the selected item
      if (layout.MapSeriesType != ArcGIS.Desktop.Layouts.MapSeriesType.NoneSeries && galleryItem.Type != ArcGIS.Desktop.Layouts.MapSeriesType.NoneSeries &&
        (layout.MapSeriesType != galleryItem.Type))
      {
        replaceDialog = new Dialogs.ReplaceMapFrameDialogViewModel(Properties.Resources.ReplaceMapSeriesMsg);
      }
      else if (galleryItem.Type == ArcGIS.Desktop.Layouts.MapSeriesType.NoneSeries && (layout.MapSeriesType != galleryItem.Type))
      {
        replaceDialog = new Dialogs.ReplaceMapFrameDialogViewModel(Properties.Resources.ReplaceMapSeriesToNoneMsg);
      }

      if (replaceDialog != null)
      {
        Framework.DialogManager.ShowDialog(replaceDialog, null, null);

        // Only Cancel stops the change; any other result goes on.
        if (replaceDialog.UserResult == MessageBoxResult.Cancel)
        {
          return;
        }
      }

      // The type is set on the layout first, before the series is cleared or its properties are
      // shown.
      layout.MapSeriesType = galleryItem.Type;

      ImageSource image = galleryItem.Image;
      SmallImage = image;
      LargeImage = image;

      if (galleryItem.Type == ArcGIS.Desktop.Layouts.MapSeriesType.NoneSeries)
      {
        // The series is removed on the queued task, and then the contents pane switches to the
        // drawing order view.
        await QueuedTask.Run(() => layout.SetMapSeriesInternal(null, false));
        (ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView.Contents.ContentsViewModel as TOCControlViewModel).SelectedViewType = LayoutViewType.DrawingOrder;
      }
      else
      {
        //show the default prop page
        ArcGIS.Desktop.Layouts.LayoutsModule.Current.ShowSeriesProperties();
      }

      // Selection and icons are resynced with the layout's type after the change.
      Refresh(layout);
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();

      // Only the gallery's entries are cleared; `_items` stays cached, so the next open re-adds
      // the same item objects.
      if (this.ItemCollection != null)
      {
        this.Clear();
      }

      IsInitialized = false;
    }

    private async Task InitItemsAsync()
    {
      // Clearing first keeps each item from being added more than once across repeated opens.
      this.Clear();

      if (this._items == null)
      {
        this._items = GetItems();
      }

      await RefreshItemsAsync(this._items);

      foreach (MapSeriesGalleryItem item in this._items)
      {
        this.Add(item);
      }
      HasFailedToLoadItems = false;

      IsInitialized = true;
    }

    /// <summary>
    /// Builds items in a fixed order (None, Spatial, Bookmark, Thematic), each with resource texts,
    /// an image from the application resources (null if that resource isn't an ImageSource) and its
    /// series type.
    /// </summary>
    internal static System.Collections.ObjectModel.ObservableCollection<MapSeriesGalleryItem> GetItems()
    {
      System.Collections.ObjectModel.ObservableCollection<MapSeriesGalleryItem> items = new System.Collections.ObjectModel.ObservableCollection<MapSeriesGalleryItem>();
      items.Add(new MapSeriesGalleryItem(Properties.Resources.NoneDesc, Application.Current.Resources["MapSeriesNone32"] as ImageSource, Properties.Resources.None, ArcGIS.Desktop.Layouts.MapSeriesType.NoneSeries));
      items.Add(new MapSeriesGalleryItem(Properties.Resources.SpatialDesc, Application.Current.Resources["MapSeriesSpatial32"] as ImageSource, Properties.Resources.Spatial, ArcGIS.Desktop.Layouts.MapSeriesType.SpatialSeries));
      items.Add(new MapSeriesGalleryItem(Properties.Resources.BookmarkDesc, Application.Current.Resources["MapSeriesBookmark32"] as ImageSource, Properties.Resources.Bookmark, ArcGIS.Desktop.Layouts.MapSeriesType.BookmarkSeries));
      items.Add(new MapSeriesGalleryItem(Properties.Resources.ThematicDesc, Application.Current.Resources["ThematicMapSeries32"] as ImageSource, Properties.Resources.Thematic, ArcGIS.Desktop.Layouts.MapSeriesType.ThematicSeries));

      return items;
    }

    /// <summary>
    /// A null list does nothing; otherwise every item's Refresh runs inside one queued task, and
    /// the caller awaits all of them together.
    /// </summary>
    static internal async Task RefreshItemsAsync(ObservableCollection<MapSeriesGalleryItem> items)
    {
      if (items == null)
      {
        return;
      }

      await QueuedTask.Run(() =>
      {
        foreach (MapSeriesGalleryItem item in items)
        {
          item.Refresh();
        }
      });
    }
  }
}
