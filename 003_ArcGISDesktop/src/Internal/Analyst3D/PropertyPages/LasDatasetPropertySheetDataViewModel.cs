using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  /// <summary>
  /// What the pages of one LAS dataset property sheet share (the second item of each page's Data): the pages
  /// on the sheet and the dataset's interop, loaded once for the sheet's item. The pages change the dataset
  /// as they act (files, statistics, constraints) and then mark themselves modified, so the sheet saves the
  /// dataset when the last page goes and a page was modified, on commit and on cancel alike.
  /// </summary>
  internal class LasDatasetPropertySheetDataViewModel
  {
    private readonly Item _item;
    private readonly List<LasDatasetItemPropertyPage> _pages = new List<LasDatasetItemPropertyPage>();
    private Task _loadTask;
    private bool _hasModifiedPage;

    public LasDatasetPropertySheetDataViewModel(Item item)
    {
      _item = item;
    }

    internal IReadOnlyList<LasDatasetItemPropertyPage> PropertySheetPages => _pages;

    internal ILasDatasetInterop DatasetInterop => LasDatasetInterop.Instance.DatasetInterop;

    internal void AddPage(LasDatasetItemPropertyPage page)
    {
      if (!_pages.Contains(page))
        _pages.Add(page);
    }

    /// <summary>Removes the page; when it was the last, the dataset's interop is released.</summary>
    internal void RemovePage(LasDatasetItemPropertyPage page)
    {
      if (_pages.Remove(page) && _pages.Count == 0)
      {
        LasDatasetInterop.Instance.ResetLasDatasetInterop();
        _loadTask = null;
        _hasModifiedPage = false;
      }
    }

    /// <summary>Loads the dataset's interop for the sheet's item; the pages share the one load.</summary>
    internal Task Initialize()
    {
      if (_loadTask == null)
        _loadTask = _item is IItemInternal itemInternal
          ? LasDatasetInterop.Instance.LoadLasDatasetInterop(itemInternal.ItemInfoValue)
          : Task.CompletedTask;
      return _loadTask;
    }

    internal Task OnCommit(bool isModified) => OnPageDone(isModified);

    internal Task OnCancel(bool isModified) => OnPageDone(isModified);

    /// <summary>
    /// Whether a cancel keeps the data: another page's changes already stand in the dataset, so it is
    /// saved with them.
    /// </summary>
    internal bool SaveDataOnCancel() => _hasModifiedPage || _pages.Count(page => page.IsModified) > 1;

    /// <summary>The page's turn on commit or cancel; the last page saves the dataset if a page was modified.</summary>
    private async Task OnPageDone(bool isModified)
    {
      _hasModifiedPage |= isModified;
      if (_pages.Count <= 1 && _hasModifiedPage)
        await Analyst3DDatasetHelper.SaveLasDatasetAsync(DatasetInterop);
    }
  }
}
