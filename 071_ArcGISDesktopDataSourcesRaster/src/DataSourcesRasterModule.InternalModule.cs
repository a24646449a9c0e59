using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>The module's members that other parts call through IInternalArcGISRasterModule.</summary>
  public sealed partial class DataSourcesRasterModule
  {
    private static string ActiveMapURI => MappingInternal?.ActiveMapView?.Map?.URI;

    private static int ProjectID => Project.Current?.GetID() ?? 0;

    #region IInternalArcGISRasterModule

    // The raster picked in the browse dialog, as the catalog describes it; null where nothing is picked.
    ItemInfoValue? IInternalArcGISRasterModule.ShowRasterDataLoaderDialog()
    {
      var browser = new BrowseEnvironment(new BrowseProjectFilter("esri_browseDialogFilters_rasters")) { IsSaveMode = false };
      if (BrowseDialog.ShowDialog(browser) != true)
        return null;
      return (browser.SelectedItems?.FirstOrDefault() as IItemInternal)?.ItemInfoValue;
    }

    // No writer in the build turns a colorizer into a template file: nothing is saved.
    Task<bool> IInternalArcGISRasterModule.SaveRasterColorizerAsRasterFunctionTemplateAsync(CIMRasterColorizer colorizer) => Task.FromResult(false);

    Task<string[]> IInternalArcGISRasterModule.ShowRasterFxBrowserAsync(string title, bool multiselect, bool createTempCopy)
    {
      var browser = new BrowseEnvironment(new BrowseProjectFilter("esri_browseDialogFilters_rasterFunctionTemplates"))
      { Title = title, IsSaveMode = false, IsMultipleSelect = multiselect };
      if (BrowseDialog.ShowDialog(browser) != true)
        return Task.FromResult<string[]>(null);
      var paths = browser.SelectedItems.Select(i => i.Path).ToArray();
      if (createTempCopy)
        paths = paths.Select(p =>
        {
          var copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(p));
          System.IO.File.Copy(p, copy, true);
          return copy;
        }).ToArray();
      return Task.FromResult(paths);
    }

    Task<bool> IInternalArcGISRasterModule.OnOrthoMappingWorkflowMapLoadedAsync(int projectId, string mapPath) =>
      OrthoMapper.OnOrthoMappingWorkflowMapLoadedAsync(projectId, mapPath);

    // The picked raster or netCDF file is added to the active map; false where nothing is picked or no map is active.
    Task<bool> IInternalArcGISRasterModule.ShowMultidimensionalLoaderDialog()
    {
      var filter = new BrowseProjectFilter("esri_browseDialogFilters_rasters");
      filter.AddFilter(BrowseProjectFilter.GetFilter(Constants.c_BrowseDialogFilter_NetCDF));
      var browser = new BrowseEnvironment(filter) { IsSaveMode = false };
      if (MapView.Active?.Map is not { } map || BrowseDialog.ShowDialog(browser) != true || browser.SelectedItems?.FirstOrDefault()?.Path is not { } path)
        return Task.FromResult(false);
      return QueuedTask.Run(() => LayerFactory.Instance.CreateLayer(new Uri(path), map) != null);
    }

    // Pyramids and statistics are built with the settings the engine proposes for the item; none: nothing to do.
    // The item is added in either case (the map's drop drops it on false).
    Task<bool> IInternalArcGISRasterModule.OptimizeForDisplayIfRasterDataAsync(string uri) => QueuedTask.Run(() =>
    {
      if (ItemFactory.Instance.Create(uri) is not IItemInternal item)
        return true;
      var iiv = item.ItemInfoValue;
      var settings = RasterService.QueryOptimizeForDisplaySettings(ref iiv);
      if (settings == null)
        return true;
      RasterService.BuildPyramids(ref iiv, settings, null);
      RasterService.CalculateStatistics(ref iiv, settings, null);
      return true;
    });

    // No file holds the connection dialog's model: the cloud storage connection is picked as its connection file
    // (from the given file's folder); the picked file, or the given one where cancelled.
    Tuple<bool, string> IInternalArcGISRasterModule.ShowACSDialog(string file, Version enterpriseVersion, bool isStacMode)
    {
      var browser = new BrowseEnvironment(Constants.c_BrowseDialogFilter_ACS)
      { Title = RasterResources.STACSelectACSTitle, IsSaveMode = false, InitialLocation = string.IsNullOrEmpty(file) ? null : System.IO.Path.GetDirectoryName(file) };
      if (BrowseDialog.ShowDialog(browser) != true || browser.SelectedItems?.FirstOrDefault()?.Path is not { } path)
        return Tuple.Create(false, file);
      return Tuple.Create(true, path);
    }

    // The connection dialog on a new connection file (named in the save dialog) or on a picked one; the file, saved on OK.
    Tuple<bool, string> IInternalArcGISRasterModule.ShowSTACConnectionDialog(bool isNew)
    {
      Microsoft.Win32.FileDialog fileDialog = isNew
        ? new Microsoft.Win32.SaveFileDialog { Title = RasterResources.SaveAsStacConnectionFile }
        : new Microsoft.Win32.OpenFileDialog { Title = RasterResources.STACSelectSTACConnectionsFile };
      fileDialog.Filter = "STAC (*.astac)|*.astac";
      if (fileDialog.ShowDialog() != true)
        return Tuple.Create(false, string.Empty);
      var vm = new Utils.STAC.STACConnectionDialogViewModel();
      vm.InitializeAsync(fileDialog.FileName).GetAwaiter().GetResult();
      var view = new Utils.STAC.STACConnectionDialogView { DataContext = vm, Title = RasterResources.CreateSTACConnectionTitle, Owner = FrameworkApplication.Current?.MainWindow };
      view.OkButton.Click += (s, e) => view.DialogResult = true;
      if (view.ShowDialog() != true)
        return Tuple.Create(false, string.Empty);
      vm.OnOK();
      return Tuple.Create(true, fileDialog.FileName);
    }

    // The core part's coordinate system picker, opened on the given reference; the picked one's XML, null where cancelled.
    async Task<string> IInternalArcGISRasterModule.ShowCoordinateSystemPickerDialog(string spatialReferenceXML)
    {
      var props = new ArcGIS.Desktop.Internal.Core.CommonControls.CoordinateSystemPickerProperties();
      if (!string.IsNullOrEmpty(spatialReferenceXML))
        await props.SetSpatialReference(spatialReferenceXML);
      var picked = await ArcGIS.Desktop.Internal.Core.CommonControls.CoreUtil.PickSpatialReference(ImageInformationResources.SpatialReference, props);
      return picked == null ? null : await QueuedTask.Run(() => picked.ToXml());
    }

    // A multidimensional item asks whether it renders as a time series: the answer goes to the raster setting that
    // the engine reads as it makes the item's layer; cancel leaves it out of the map.
    async Task<bool> IInternalArcGISRasterModule.CheckTimeSeriesRender(ItemInfoValue itemInfoRaster, string defaulVar)
    {
      var info = await QueuedTask.Run(() => RasterService.QueryMultidimensionalInfo(ProjectID, string.Empty, itemInfoRaster.catalogPath));
      if (info == null)
        return true;
      var answer = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(RasterResources.DialogMessageRenderTimeSeries, RasterResources.DialogCaptionRenderTimeSeries,
        System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
      if (answer == System.Windows.MessageBoxResult.Cancel)
        return false;
      ((IRasterSettingsInternal)this).IsDatasetTiledForTimeSeries = answer == System.Windows.MessageBoxResult.Yes;
      return true;
    }

    void IInternalArcGISRasterModule.UpdateCurrentDisplaySliceUI(CIMRasterMultidimensionalDisplayDefinition displayDef) =>
      CurrentDisplaySliceChanged?.Invoke(displayDef);

    // No file holds the PDF options dialog: none is shown (false), and the map adds the PDF as it is.
    Task<bool?> IInternalArcGISRasterModule.ShowPDFOptions(string path) => Task.FromResult<bool?>(false);

    // The hyperspectral file is picked, then confirmed in the add hyperspectral data dialog; the engine makes its layer
    // in the active map with all its bands. Null where cancelled; false where no layer was made.
    async Task<bool?> IInternalArcGISRasterModule.ShowHyperspectralDataDialog()
    {
      var browser = new BrowseEnvironment("esri_browseDialogFilters_rasters") { Title = RasterResources.AddHyperspectralData, IsSaveMode = false };
      if (BrowseDialog.ShowDialog(browser) != true || browser.SelectedItems?.FirstOrDefault()?.Path is not { } path)
        return null;
      var vm = new Utils.HyperSpectral.AddHyperspectralDataViewModel { InputImageFile = path, EnableOK = true };
      var view = new Utils.HyperSpectral.AddHyperspectralDataView { DataContext = vm, Title = RasterResources.AddHyperspectralData, Owner = FrameworkApplication.Current?.MainWindow };
      view.OkButton.Click += (s, e) => view.DialogResult = true;
      if (view.ShowDialog() != true)
        return null;
      if (ActiveMapURI is not { } map)
        return false;
      var options = await CreatePropertySetAsync();
      options.SetValue(nameof(vm.InputImageFile), vm.InputImageFile);
      options.SetValue(nameof(vm.BandSelectionMethod), vm.BandSelectionMethod);
      return await QueuedTask.Run(() => !string.IsNullOrEmpty(RasterService.CreateHyperspectralRasterLayer(ProjectID, map, options)));
    }

    Task<bool> IInternalArcGISRasterModule.SetImageCollectionAsStereoMapSourceAsync(string mapURI, ItemInfoValue item) => QueuedTask.Run(() =>
    {
      var viewerID = MappingInternal?.ActiveMapView?.Map?.URI == mapURI ? MappingInternal.ActiveMapView.ViewerID : 0;
      var ids = StereoMappingService.SetStereoMapSourceCollection(ProjectID, mapURI, viewerID, ref item, string.Empty);
      return ids != null && ids.Length > 0;
    });

    void IInternalArcGISRasterModule.LaunchSTACSearch() =>
      FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_stacSearchDockPane")?.Activate();

    #endregion

  }
}
