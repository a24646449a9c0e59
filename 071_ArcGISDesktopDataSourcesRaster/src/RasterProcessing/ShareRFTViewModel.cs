using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// The share page of a raster function template, one of the contents the raster functions host
  /// shows in the gallery's place (RFxContentTemplateSelector gives it ShareRFTView's template).
  /// Nothing opens the page yet, so it holds only what the host asks of its contents.
  /// </summary>
  internal class ShareRFTViewModel : ViewModelBase, IRasterFunctionUIContentsProvider
  {
    public string HelpContextID => null;

    public IRasterFunctionUIContentsProviderHost ContentsProviderParent { get; set; }

    public void Close()
    {
    }

    public Task<object> GetUIContentsAsync() => Task.FromResult<object>(this);
  }
}
