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

    // The cloud storage connection dialog has no model in the build: no connection is made.
    Tuple<bool, string> IInternalArcGISRasterModule.ShowACSDialog(string file, Version enterpriseVersion, bool isStacMode) => Tuple.Create(false, file);

    // No dialog view takes the connection model here; a new connection has no file yet.
    Tuple<bool, string> IInternalArcGISRasterModule.ShowSTACConnectionDialog(bool isNew) => Tuple.Create(false, string.Empty);

    // The core part's coordinate system picker, opened on the given reference; the picked one's XML, null where cancelled.
    async Task<string> IInternalArcGISRasterModule.ShowCoordinateSystemPickerDialog(string spatialReferenceXML)
    {
      var props = new ArcGIS.Desktop.Internal.Core.CommonControls.CoordinateSystemPickerProperties();
      if (!string.IsNullOrEmpty(spatialReferenceXML))
        await props.SetSpatialReference(spatialReferenceXML);
      var picked = await ArcGIS.Desktop.Internal.Core.CommonControls.CoreUtil.PickSpatialReference(ImageInformationResources.SpatialReference, props);
      return picked == null ? null : await QueuedTask.Run(() => picked.ToXml());
    }

    // A multidimensional item asks whether it renders as a time series; cancel leaves it out of the map.
    async Task<bool> IInternalArcGISRasterModule.CheckTimeSeriesRender(ItemInfoValue itemInfoRaster, string defaulVar)
    {
      var info = await QueuedTask.Run(() => RasterService.QueryMultidimensionalInfo(ProjectID, string.Empty, itemInfoRaster.catalogPath));
      if (info == null)
        return true;
      var answer = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(RasterResources.DialogMessageRenderTimeSeries, RasterResources.DialogCaptionRenderTimeSeries,
        System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
      return answer != System.Windows.MessageBoxResult.Cancel;
    }

    void IInternalArcGISRasterModule.UpdateCurrentDisplaySliceUI(CIMRasterMultidimensionalDisplayDefinition displayDef) =>
      CurrentDisplaySliceChanged?.Invoke(displayDef);

    // The PDF's options (no password) make its raster layer in the active map.
    Task<bool?> IInternalArcGISRasterModule.ShowPDFOptions(string path) => QueuedTask.Run<bool?>(() =>
    {
      var map = ActiveMapURI;
      if (map == null)
        return null;
      var options = RasterService.GetPDFOptions(path, string.Empty);
      if (options == null)
        return false;
      RasterService.CreatePDFRasterLayer(ProjectID, map, options);
      return true;
    });

    // The hyperspectral data dialog's view takes no model in the build.
    Task<bool?> IInternalArcGISRasterModule.ShowHyperspectralDataDialog() => Task.FromResult<bool?>(null);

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
