using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// Hosts the raster functions gallery and what opens from it (a function's properties) in one
  /// place of the pane or panel: one contents provider is shown at a time, Back returns to the gallery.
  /// </summary>
  public class RasterFunctionUIContentsProvider : PropertyChangedBase, IRasterFunctionUIContentsProviderHost, IDisposable
  {
    private readonly RasterFunctionsGalleryViewModel _gallery;
    private IRasterFunctionUIContentsProvider _activeContentsProvider;
    private OnlineRasterAnalysisProgressViewModel _onlineRasterAnalysisProgress;

    /// <summary>Shows <paramref name="gallery"/> first.</summary>
    public RasterFunctionUIContentsProvider(RasterFunctionsGalleryViewModel gallery)
    {
      _gallery = gallery;
      Show(gallery);
    }

    /// <summary>Reads the gallery's functions.</summary>
    public Task InitializeAsync() => _gallery.InitializeAsync();

    public IRasterFunctionUIContentsProvider ActiveContentsProvider
    {
      get => _activeContentsProvider;
      private set => SetProperty(ref _activeContentsProvider, value);
    }

    public OnlineRasterAnalysisProgressViewModel OnlineRasterAnalysisProgress =>
      _onlineRasterAnalysisProgress ??= new OnlineRasterAnalysisProgressViewModel();

    public double ScrollBarPosition { get; set; }

    public void Show(IRasterFunctionUIContentsProvider contentsProvider)
    {
      if (contentsProvider == null)
        return;
      contentsProvider.ContentsProviderParent = this;
      ActiveContentsProvider = contentsProvider;
    }

    /// <summary>Closes what was opened from the gallery and shows the gallery again.</summary>
    public void OnBack()
    {
      if (ActiveContentsProvider != null && ActiveContentsProvider != _gallery)
        ActiveContentsProvider.Close();
      Show(_gallery);
    }

    /// <summary>
    /// In the function editor's mode the function goes to the raster function editor; else its
    /// properties are shown in place of the gallery.
    /// </summary>
    public Task ShowRFxPropertiesEditor(RasterFunctionItemViewModel fxItemVM, esriRasterFunctionGalleryViewMode viewMode, bool isPortalItem = false)
    {
      if (fxItemVM?.RasterFunction == null)
        return Task.CompletedTask;
      if (viewMode == esriRasterFunctionGalleryViewMode.FunctionEditor)
        return DataSourcesRasterModule.ShowRFxPropertiesEditor(fxItemVM.RasterFunction);
      Show(new RFxPropertiesViewModel(fxItemVM));
      return Task.CompletedTask;
    }

    public void Dispose()
    {
      if (ActiveContentsProvider != null && ActiveContentsProvider != _gallery)
        ActiveContentsProvider.Close();
      _gallery.Close();
    }
  }
}
