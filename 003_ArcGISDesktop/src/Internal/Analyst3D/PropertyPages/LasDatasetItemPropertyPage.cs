/*
 * Serves as the base for LAS dataset property pages that share one property-sheet data object,
 * taken from the second entry of the page's Data array. During initialization, each page registers
 * with that shared object and initializes it. It then tells each LAS page that was already
 * registered that a neighbor was added. Commit and cancel pass the page's modified state to the
 * shared object and then unregister the page. Uninitializing unregisters only pages that are
 * unmodified. DatasetInterop is null when no shared object was supplied.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  internal abstract partial class LasDatasetItemPropertyPage : ProjectItemPropertyPage
  {
    private LasDatasetPropertySheetDataViewModel _propertySheetData = null;

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      _propertySheetData = this.Data.Length > 1 ? this.Data[1] as LasDatasetPropertySheetDataViewModel : null;
      if (_propertySheetData != null)
      {
        // The snapshot is taken before AddPage, so the new page is not notified about itself.
        var existingSheets = _propertySheetData.PropertySheetPages.ToList();
        _propertySheetData.AddPage(this);
        await _propertySheetData.Initialize();

        foreach (var page in existingSheets.OfType<LasDatasetItemPropertyPage>())
        {
          page.OnNeighboringPropertyPageAdded(this);
        }
      }
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();

      //if the page has really been added remove it otherwise ignore
      if (!IsModified)
        _propertySheetData?.RemovePage(this);
    }

    protected override async Task CommitAsync()
    {
      if (_propertySheetData == null)
        return;

      await _propertySheetData.OnCommit(IsModified);
      _propertySheetData.RemovePage(this);
    }

    protected override async Task CancelAsync()
    {
      if (_propertySheetData == null)
        return;

      await _propertySheetData.OnCancel(IsModified);
      _propertySheetData.RemovePage(this);
    }

    internal ILasDatasetInterop DatasetInterop => _propertySheetData?.DatasetInterop;

    protected LasDatasetPropertySheetDataViewModel PropertySheetData => _propertySheetData;

    protected virtual void OnNeighboringPropertyPageAdded(LasDatasetItemPropertyPage lasDatasetPropertyPage)
    {
    }

  }//LasDatasetItemPropertyPage
}
