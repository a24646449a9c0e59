using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>
  /// The BIM and CAD ribbon galleries: they list the tools pinned to their gallery (the gallery favorites' items, followed
  /// as they change), and choosing one opens its page in the geoprocessing pane.
  /// </summary>
  internal abstract class BimCadGalleryViewModelBase : Gallery
  {
    private readonly ObservableCollection<object> _items;

    protected BimCadGalleryViewModelBase(ObservableCollection<object> items)
    {
      _items = items;
      CopyFrom(_items);
      _items.CollectionChanged += OnItemsChanged;
      IsInitialized = true;
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => CopyFrom(_items);

    protected override void OnClick(object item)
    {
      if (item is IGPItemInfo tool)
        GeoprocessingModule.Current.openToolDialogLocal(tool);
    }
  }
}
