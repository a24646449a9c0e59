/*
 * Fills a ribbon gallery of report page sizes the first time its drop-down opens, and creates and
 * opens a new report on the size clicked. OnDropDownOpened awaits InitializeAsync once, with
 * _isInitializing keeping a second open from starting another fill while one runs; if the fill
 * returns false or throws, _isInitialized stays false and the next open retries. Each click passes
 * its item to CommitAsync without awaiting it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// Common definition of report gallery object
  /// </summary>
  internal abstract class ReportGallery : Gallery
  {
    protected bool _isInitialized;
    private bool _isInitializing;

    public bool IsInitialized => _isInitialized;
    public abstract Task<bool> InitializeAsync();
    public abstract Task CommitAsync(object item);

    protected override async void OnDropDownOpened()
    {
      base.OnDropDownOpened();
      this.SelectedIndex = -1;

      if (!_isInitialized && !_isInitializing)
      {
        _isInitializing = true;
        try
        {
          _isInitialized = await InitializeAsync();
        }
        finally
        {
          _isInitializing = false;
        }
      }
    }

    protected override void OnClick(object item)
    {
      base.OnClick(item);

      // Not awaited, so the click returns at once while the report is created in the background.
      Util.NonAwaitCall(() => CommitAsync(item));
    }

    protected override void OnClick(GalleryItem item)
    {
      base.OnClick(item);

      Util.NonAwaitCall(() => CommitAsync(item));
    }
  }

  class ReportsGalleryViewModel : ReportGallery
  {    
    public override Task<bool> InitializeAsync()
    {
      // Runs on the MCT; Group is set on clones from UpdateSizeItem rather than on the entries of
      // the shared PageUtil lists.
      return QueuedTask.Run(() =>
      {
        // letter and legal from the ANSI sizes
        var firstSizes = PageUtil.ANSISizesPortrait.OfType<PaperDescriptor>()
                                                   .Where(item => item.PaperID == PaperSizes.DMPAPER_LETTER ||
                                                                  item.PaperID == PaperSizes.DMPAPER_LEGAL)
                                                   .Select(filteredItem => UpdateSizeItem(filteredItem));

        // A4 from the ISO sizes
        var secondSizes = PageUtil.ISOSizesPortrait.OfType<PaperDescriptor>()
                                                   .Where(item => item.PaperID == PaperSizes.DMPAPER_A4)
                                                   .Select(filteredItem => UpdateSizeItem(filteredItem));

        // in metric regions the ISO sizes go first
        if (RegionInfo.CurrentRegion.IsMetric)
        {
          // Swapping the two lazy queries only changes order: in a metric region A4 is added
          // before Letter and Legal, elsewhere after them.
          var swap = firstSizes;
          firstSizes = secondSizes;
          secondSizes = swap;
        }

        // The queries are deferred, so cloning happens here, as each item is enumerated and added.
        foreach (var item in firstSizes)
          Add(item);
        foreach (var item in secondSizes)
          Add(item);
        return true;
      });
    }
    
    public override async Task CommitAsync(object item)
    {
      var page = await (item as PaperDescriptor)?.ToPageAsync();
      // A null page from the conversion ends the commit without creating a report.
      if (page == null)
        return;
        
      await ReportCommands.CreateAndOpenReportAsync(ReportRes.Report, page:page);
    }

    private PaperDescriptor UpdateSizeItem(PaperDescriptor paperItem)
    {
      var newItem = paperItem?.Clone();
      if (newItem != null)
        newItem.Group = ReportRes.DataReports;

      return newItem;
    }
  }
}
