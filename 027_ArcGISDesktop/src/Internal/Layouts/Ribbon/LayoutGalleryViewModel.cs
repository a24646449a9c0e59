/*
 * Builds a gallery of paper sizes for creating a new layout and turns a clicked size into that
 * layout. InitItemsAsync fills the collection on the QueuedTask thread, in an order that depends
 * on whether the current culture's region is metric. OnClick forwards the clicked item to
 * ApplyAsync, which converts it to a CIMPage and asks LayoutsModule to create a layout with it.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class LayoutGalleryViewModel : PageSizeViewModel
  {
    public LayoutGalleryViewModel()
    {
      _bShowSelection = false;
    }

    /// <summary>
    /// Both branches add the same six groups and differ only in order, each group portrait before
    /// landscape: a metric region gets ISO, ANSI, Architectural, and any other region gets ANSI,
    /// Architectural, ISO.
    /// </summary>
    protected override async Task<ObservableCollection<object>> InitItemsAsync()
    {
      var gallery = new ObservableCollection<object>();

      // The collection is filled inside QueuedTask.Run and returned only after that work
      // completes, so callers receive it fully populated.
      await QueuedTask.Run(() =>
      {
        if (RegionHelper.CurrentRegionFromCulture.IsMetric)
        {
          foreach (var item in PageUtil.ISOSizesPortrait)
            gallery.Add(item);
          foreach (var item in PageUtil.ISOSizesLandscape)
            gallery.Add(item);
          foreach (var item in PageUtil.ANSISizesPortrait)
            gallery.Add(item);
          foreach (var item in PageUtil.ANSISizesLandscape)
            gallery.Add(item);
          foreach (var item in PageUtil.ArchitecturalSizesPortrait)
            gallery.Add(item);
          foreach (var item in PageUtil.ArchitecturalSizesLandscape)
            gallery.Add(item);
        }
        else
        {
          foreach (var item in PageUtil.ANSISizesPortrait)
            gallery.Add(item);
          foreach (var item in PageUtil.ANSISizesLandscape)
            gallery.Add(item);
          foreach (var item in PageUtil.ArchitecturalSizesPortrait)
            gallery.Add(item);
          foreach (var item in PageUtil.ArchitecturalSizesLandscape)
            gallery.Add(item);
          foreach (var item in PageUtil.ISOSizesPortrait)
            gallery.Add(item);
          foreach (var item in PageUtil.ISOSizesLandscape)
            gallery.Add(item);
        }
      });
      return gallery;
    }

    /// <summary>
    /// Null is passed for the layout because ApplyAsync never reads it.
    /// </summary>
    protected override async void OnClick(object item)
    {
      await ApplyAsync(null, item);
    }

    /// <summary>
    /// Does nothing when the item is not a PaperDescriptor or when its conversion yields no page;
    /// otherwise a new layout is created from that page.
    /// </summary>
    public override async Task ApplyAsync(Layout unused, object item)
    {
      PaperDescriptor pd = item as PaperDescriptor;
      if (pd == null)
        return;

      CIMPage page = await pd.ToPageAsync();
      if (page == null)
        return;
      await LayoutsModule.CreateLayoutAsync(page);
    }
  }
}
