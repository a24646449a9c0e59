/*
 * Exposes static entry points for several raster features. Image classification service calls run
 * on the QueuedTask worker thread; exceptions are traced or handed to ProcessException, and those
 * calls return null instead of throwing. Ortho and reality mapping workspaces are added or
 * imported through a browse dialog, copied under the project home folder, and then opened in a
 * view. Dock panes are looked up by id and activated. Raster processing commands check the
 * table-of-contents selection before passing an id string to CreateFunctionRasterLayerFromProcess.
 * The only state is the static IsObjectDetectionModelLoaded flag, and the editor singletons are
 * reached through their Instance properties.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.ChangeDetection;
using ArcGIS.Desktop.DataSourcesRaster.Georeferencing;
using ArcGIS.Desktop.DataSourcesRaster.HostedImagery;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL;
using ArcGIS.Desktop.DataSourcesRaster.ImageInfo;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterEditing;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// This is the DataSourceRaster Module
  /// </summary>
  public sealed partial class DataSourcesRasterModule : Module, IRasterSettingsInternal, 
    IInternalArcGISRasterModule, IInternalDataSourcesRasterModule, _IRasterServiceCallback, IProgressSync
  {
    #region ImageClassfication

    /// <summary>
    /// Resolves the layer's full URI and passes it to the classification service on the QueuedTask
    /// thread. Any exception is written to the trace and the task yields null, so callers must test
    /// the result for null rather than catch.
    /// </summary>
    internal static Task<string> ConsolidateAttributeTableAsync(Layer previewLayer)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          string fullURI = previewLayer.GetFullURI();
          return ImageClassificationService.ConsolidateAttributeTable(fullURI);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("**********Begin: DataSourcesRasterModule.ConsolidateAttributeTableAsync()***********");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("**********End: DataSourcesRasterModule.ConsolidateAttributeTableAsync)***********");
        }
        return null;
      });
    }

    /// <summary>
    /// Converts the map point into a core geometry handle, asks the service for the segment at that
    /// location in the given viewer, and wraps the returned handle as a geometry. The tuple holds
    /// that geometry cast to Polygon, which is null if it is another kind, plus the service's
    /// isSegment flag. On any exception the error goes to ProcessException and the whole tuple is
    /// null.
    /// </summary>
    internal static Task<Tuple<Polygon, bool>> SelectSegmentFromLayerAtAsync(int viewerId, Layer segmentedLayer, MapPoint point)
    {
      return QueuedTask.Run(() =>
      {
        IntPtr geomPtr = IntPtr.Zero;
        try
        {
          // The handle is taken from coreObj and used only inside this using block, so the core
          // object stays alive for the whole service call.
          using (var coreObj = point.CreateCoreObjectsBaseFromGeometry())
          {
            geomPtr = coreObj.GetHandle();
            bool isSegment;
            Geometry geom = ImageClassificationService.SelectSegmentFromLayerAt(viewerId, segmentedLayer.GetFullURI(), geomPtr, true, out isSegment).CreateGeometryWrapperOnHandle(true);
            
            return new Tuple<Polygon, bool>(geom as Polygon, isSegment);
          }
        }
        catch (Exception ex)
        {
          DataSourcesRasterUtils.ProcessException("DataSourcesRasterModule", "SelectSegmentFromLayerAtAsync", ex);
        }
        return null;
      });
    }

    /// <summary>
    /// Returns the service's numeric field names for the training samples in the given repository.
    /// Failures are routed through ProcessException and produce null.
    /// </summary>
    internal static Task<string[]> QueryNumericFieldNamesFromTrainingSamplesAsync(int repositoryID, string trainingSamplesPath)
    {
      return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          return ImageClassificationService.QueryNumericFieldNamesFromTrainingSamples(repositoryID, trainingSamplesPath);
        }
        catch (Exception ex)
        {
          DataSourcesRasterUtils.ProcessException("DataSourcesRasterModule", "QueryNumericFieldNamesFromTrainingSamplesAsync", ex);
        }
        return null;
      });
    }

    /// <summary>
    /// Static, so the loaded state outlives any single module instance. It is set only from the
    /// service's return value in LoadObjectDetectionModelAsync.
    /// </summary>
    internal static bool IsObjectDetectionModelLoaded { get; set; }

    /// <summary>
    /// Loads at most once per successful attempt: it returns at once when the flag is already true.
    /// Otherwise it runs the service load on the QueuedTask with a progressor showing the load
    /// message. A COMException is swallowed and leaves the flag false, so a later call tries again.
    /// Other exception types are not caught here and reach the awaiting caller.
    /// </summary>
    internal static async Task LoadObjectDetectionModelAsync()
    {
      // if already completed in an earlier instance of the module, return
      if (IsObjectDetectionModelLoaded)
        return;

      // The using block disposes the progressor source only after the awaited load has finished.
      using (var progDlg = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource(ImageClassificationResources.LoadObjectDetectionModel, false))
      {
        await QueuedTask.Run(() =>
        {
          try
          {
            IsObjectDetectionModelLoaded = ImageClassificationService.LoadObjectDetectionModel();
          }
          catch (System.Runtime.InteropServices.COMException)
          {
          }
        }, progDlg.Progressor);
      }
    }

    /// <summary>
    /// Asks the service to create a layer from the repository, map path, image directory and output
    /// settings. It then looks up that layer through MappingInternal.GetLayer, using the path the
    /// service returns. The caller's progressor is attached to the queued task. Any exception is
    /// traced and the task returns null.
    /// </summary>
    internal static Task<Layer> CreateMosaicRastersRFxLayerAsync(int repositoryID, string mapPath, string imgDir,
                                                                            bool recursive, string lyrName, string afrDir, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          var rfxLyrPath = ImageClassificationService.CreateMosaicRastersRFxLayer(repositoryID, mapPath, imgDir, recursive, lyrName,
                                                                afrDir);
          return MappingInternal.GetLayer(rfxLyrPath);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine($"==== ImageClassificationService.CreateMosaicRastersRFxLayerAsync ==== ");
          System.Diagnostics.Trace.WriteLine(ex.Message);
        }
        return null;
      }, progressor);
    }
    #endregion

    #region OrthoMapper

    /// <summary>
    /// The workspace helpers below use this shared instance for capability checks, workspace
    /// containers and copies.
    /// </summary>
    internal static OrthoMapper OrthoMapper { get { return OrthoMapper.Instance; } }

    // query for one selected RM container
    private static bool IsRMContainerSelected
    {
      get
      {
        // True only when the context menu holds exactly one project item of the container type. A
        // null list, zero items or several items all give false.
        var items = CoreModuleInternal.GetContextMenuProjectItems<RealityMappingProjectItemContainer>();
        if (items == null)
          return false;
        return items.Count() == 1;
      }
    }

    /// <summary>
    /// Finds the workspace wizard dock pane and activates it in one of three modes. When rm is
    /// false it uses ortho mode. When rm is true it uses selected-container mode if exactly one
    /// reality container is selected in the context menu, and plain reality mode otherwise.
    /// </summary>
    private async static Task LaunchNewImageMappingWorkspaceWizardAsync(bool rm)
    {
      var ortoWksDockPane = FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_orthoMappingWorkspaceWizard") as OrthoWorkspaceWizardDockPaneViewModel;
      await ortoWksDockPane.ActivateAsync(rm ? (IsRMContainerSelected ? esriImgWksCreationMode.esriImgWksCreationModeRMSelectedContainer : esriImgWksCreationMode.esriImgWksCreationModeRM) : esriImgWksCreationMode.esriImgWksCreationModeOM);
    }

    /// <summary>
    /// Both wizard launches require an open project plus the matching OrthoMapper capability check.
    /// </summary>
    internal static bool CanLaunchNewOrthoWorkspaceWizard => Project.Current != null && OrthoMapper.CanDoOM();

    internal static Task LaunchNewOrthoWorkspaceWizard()
    {
      return LaunchNewImageMappingWorkspaceWizardAsync(false);
    }

    internal static bool CanLaunchNewRealityWorkspaceWizard => Project.Current != null && OrthoMapper.CanDoRM();

    internal static Task LaunchNewRealityWorkspaceWizard()
    {
      return LaunchNewImageMappingWorkspaceWizardAsync(true);
    }

    /// <summary>
    /// Async void, so callers cannot await it or observe its exceptions. The title falls back to
    /// the generic one when rm is null, and the browser then offers both workspace kinds with
    /// multiple selection. Items are added to the project on the QueuedTask; after that await, each
    /// selected path is opened in a view.
    /// </summary>
    internal static async void AddImageMappingWorkspaceToProject(bool? rm)
    {
      string dlgTitle = OrthoMappingResources.AddWorkspace;
      if (rm == true)
        dlgTitle = OrthoMappingResources.AddRealityWorkspace;
      else if (rm == false)
        dlgTitle = OrthoMappingResources.AddOrthoWorkspace;

      // A null result means the dialog was not confirmed, so nothing is added.
      IEnumerable<Item> selectedItems = ShowImageMappingWorkspaceBrowser(dlgTitle, rm, true);

      if (selectedItems == null)
        return;

      await QueuedTask.Run(() =>
      {
        foreach (var item in selectedItems)
        {
          // Only ortho mapping project items are added to the project; other item types are
          // skipped here.
          if (item is OrthoMappingProjectItem)
          {
            Project.Current.AddItem(item as IProjectItem);
          }
        }
      });

      // Views are opened only after the awaited add has completed. A path that yields no project
      // item opens nothing.
      foreach (var item in selectedItems)
        OpenWksInWrkfloMap(item.Path);
    }

    internal static void AddOrthoWorkspaceToProject()
    {
      AddImageMappingWorkspaceToProject(false);
    }

    internal static void AddRealityWorkspaceToProject()
    {
      AddImageMappingWorkspaceToProject(true);
    }

    // if null, user is prompted to select the workspaces
    private async static Task ImportImageMappingWorkspaceToProjectAsync(bool rm, IEnumerable<Item> selectedItems = null, bool inclProds = true)
    {
      // Picks the reality or ortho workspaces container. If it is missing or does not support
      // adding children, the import ends quietly.
      var wksContainer = (rm ? OrthoMapper.RMWorkspacesContainer : OrthoMapper.OMWorkspacesContainer) as IProjectItemAddRemove;
      if (wksContainer == null)
        return;

      string dlgTitle = OrthoMappingResources.ImportOrthoWorkspace;
      if (rm)
        dlgTitle = OrthoMappingResources.ImportRealityWorkspace;

      // With no items passed in, the browser is shown with single selection, and a cancelled
      // dialog ends the import.
      if (selectedItems == null)
      {
        selectedItems = ShowImageMappingWorkspaceBrowser(dlgTitle, rm, false);

        if (selectedItems == null)
          return;
      }

      foreach (var selItem in selectedItems)
      {
        if (selItem is OrthoMappingProjectItem)
        {
          var dInfo = new DirectoryInfo(selItem.Path);
          // Each workspace is copied into a RealityMapping or OrthoMapping subfolder of the
          // project home folder, keeping its directory name. For example, a folder named
          // site1.eomw imported as ortho goes to the home folder's OrthoMapping\site1.eomw.
          string pathToCopy = System.IO.Path.Combine(Project.Current.HomeFolderPath, rm ? "RealityMapping" : "OrthoMapping", dInfo.Name);
          // An existing target folder is reported to the user and that item is skipped, while the
          // loop goes on with the remaining selections.
          if (Directory.Exists(pathToCopy))
          {
            DialogManager.ShowMessageBox(string.Format(OrthoMappingResources.WorkspaceExists,
                                         selItem.Name), dlgTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            continue;
          }
          var itemInternal = selItem as IItemInternal;

          // clone a new item info with the new catalog path
          ItemInfoValue itemInfoValue = itemInternal.ItemInfoValue;
          // The catalog path is redirected to the target folder before the add or copy runs.
          itemInfoValue.catalogPath = pathToCopy;

          // With products included, the container adds the workspace as a child built from the
          // source item info. Otherwise OrthoMapper copies it with a false flag and an empty
          // settings string.
          if (inclProds)
          {
            await wksContainer.AddChildAsync(itemInfoValue, itemInternal.ItemInfoValue);
          }
          else
          {
            await OrthoMapper.CopyWorkspaceAsync(itemInternal.ItemInfoValue, itemInfoValue, false, "");
          }
          // Opened only after the awaited add or copy has completed.
          OpenWksInWrkfloMap(pathToCopy);
        }
      }
    }

    internal static Task ImportOrthoWorkspaceToProject()
    {
      return ImportImageMappingWorkspaceToProjectAsync(false);
    }

    internal static Task ImportRealityWorkspaceToProject()
    {
      return ImportImageMappingWorkspaceToProjectAsync(true);
    }

    // using the dialog, supports import of either type of workspace with optional conversion
    internal async static Task ImportImageMappingWorkspaceToProjectWithOptionalConversionAsync()
    {
      var itwDialogViewModel = new ImportWorkspaceViewModel();
      // The dialog is modal. Afterwards its view model carries the chosen item, target type,
      // product option, collection type and scenario settings.
      DialogManager.ShowDialog(itwDialogViewModel);

      if (itwDialogViewModel.DialogResult != true)  // can be user cancelled
        return;

      string dlgTitle = OrthoMappingResources.ImportWorkspace;
      // rm describes the target workspace type, not the type of the selected source.
      bool rm = itwDialogViewModel.TargetWksType == esriImageMappingWksType.Reality;
      // no conversion
      if ((!rm && itwDialogViewModel.SelectedWksItem.Path.IsOMWksPath()) || (rm && itwDialogViewModel.SelectedWksItem.Path.IsRMWksPath()))
      {
        // Source and target types match, so the plain import runs with the one selected item and
        // the user's product choice.
        await ImportImageMappingWorkspaceToProjectAsync(rm, new[] { itwDialogViewModel.SelectedWksItem }, itwDialogViewModel.IncludeProducts);
      }
      else
      {
        var dInfo = new DirectoryInfo(itwDialogViewModel.SelectedWksItem.Path);
        // The copy keeps the source folder name but swaps the extension for the target type. For
        // example, site1.eomw imported as reality becomes site1.ermw under RealityMapping. Replace
        // acts on every occurrence of the old extension text in the name.
        string wksCopyPath = System.IO.Path.Combine(Project.Current.HomeFolderPath, rm ? "RealityMapping" : "OrthoMapping", dInfo.Name.Replace(rm ? ".eomw" : ".ermw", rm ? ".ermw" : ".eomw"));

        // The existence check runs before the type check, so an existing target folder is reported
        // first.
        if (Directory.Exists(wksCopyPath))
        {
          DialogManager.ShowMessageBox(string.Format(OrthoMappingResources.WorkspaceExists,
                                       itwDialogViewModel.SelectedWksItem.Name), dlgTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
          return;
        }
        // not possible - no direction/type for this conversion
        if (rm && itwDialogViewModel.ImageCollectionType == esriOrthoWksType.AerialScanned)
        {
          DialogManager.ShowMessageBox(OrthoMappingResources.IncompatibleOMWksSelectedForImportAsRM, OrthoMappingResources.ImportWorkspace, 
            MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }
        // Unlike the matching-type path, conversion always copies through OrthoMapper and passes
        // the scenario settings; the product option is not used here.
        await OrthoMapper.CopyWorkspaceAsync(itwDialogViewModel.SelectedWksItem.Path, wksCopyPath, false, itwDialogViewModel.ScenarioSettings);
        OpenWksInWrkfloMap(wksCopyPath);
      }
    }

    // rm: bool? - null if we're not to specify it in the filter
    internal static IEnumerable<Item> ShowImageMappingWorkspaceBrowser(string title, bool? rm, bool multiSelect)
    {
      var filter = new BrowseProjectFilter();
      // Each filter is skipped only for the opposite value of rm. So null adds both filters, true
      // adds only the reality filter, and false adds only the ortho filter.
      if (rm != false)
        filter.AddFilter(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_RealityMappingWorkspaces"));
      if (rm != true)
        filter.AddFilter(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_OrthoMappingWorkspaces"));

      var browser = new BrowseEnvironment(filter)
      {
        Title = title,
        IsSaveMode = false, // we are opening an existing item
        SaveLocation = true,
        IsMultipleSelect = multiSelect
      };

      var result = BrowseDialog.ShowDialog(browser);
      // Returns null on cancel or close, which the callers above treat as nothing to do.
      if (result == true)
        return browser.SelectedItems;

      return null;
    }

    internal static void OpenWksInWrkfloMap(string wksPath)
    {
      // When no project item matches the path, the null-conditional call opens nothing.
      var wksItem = wksPath.GetWksProjectItem(false);
      wksItem?.OpenView();
    }

    #endregion

    #region Georeferencing
    internal static GeoreferencingEditor GeoreferencingEditor
    {
      // Returns the shared georeferencing editor instance rather than creating one.
      get { return GeoreferencingEditor.Instance; }
    }
    #endregion

    #region RasterFunctionEditor
    internal static RFxEditorManager RasterFunctionEditorManager
    {
      get { return RFxEditorManager.Instance; }
    }
    #endregion

    #region NEW API TO MOVE

    internal static void OnShowRasterProcessDockPane()
    {
      // When RasterFunctionsPane is null, nothing is activated.
      RasterFunctionsPane?.Activate();
    }

    internal static void OnOpenRFxEditor()
    {
      RasterFunctionEditorManager.OpenInEditor("");
    }

    internal static ImageClassificationToolsDockPaneViewModel GetImageClassificationDockPane()
    {
      // Each dock pane getter looks up a pane by id. It returns null when nothing is registered
      // under that id or the pane is a different view model type, so callers must test for null.
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_imageClassificationTools") is not ImageClassificationToolsDockPaneViewModel dockPane)
        return null;
      return dockPane;
    }

    internal static ReviewDockPaneViewModel GetImageClassificationReviewDockPane()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_imageClassificationReview") is not ReviewDockPaneViewModel dockPane)
        return null;
      return dockPane;
    }

    internal static ImageClassificationWizardDockPaneViewModel GetImageClassificationWizardDockPane()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_imageClassificationWizard") is not ImageClassificationWizardDockPaneViewModel dockPane)
        return null;
      return dockPane;
    }

    internal static TrainDLModelWizardDockPaneViewModel GetTrainDeepLearningModelWizardDockPane()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_deepLearningTrainModelWizard") is not TrainDLModelWizardDockPaneViewModel dockPane)
        return null;
      return dockPane;
    }

    /// <summary>
    /// Requires a license, an active map view in Map viewing mode, and a most recently selected
    /// raster layer. That layer must be neither thematic nor segmented and must use a stretch or
    /// RGB colorizer. For example, a view in any other viewing mode, or a layer drawn with another
    /// colorizer type, disables the wizard.
    /// </summary>
    internal static bool CanLaunchClassificationWizard
    {
      get
      {
        if (ImageClassificationService.IsLicensed() == false)
          return false;

        // MappingInternal and its active view are tested before the viewing mode is read, so
        // having no map open gives false instead of a null dereference.
        if (MappingInternal is null || MappingInternal.ActiveMapView is null)
        {
          return false;
        }

        if (MappingInternal.ActiveMapView.MapViewingMode != MapViewingMode.Map)
        {
          return false;
        }
        IInternalBasicRasterLayer raster = MapTOC_MostRecentlySelectedRasterLayer;

        return raster is not null && raster.IsThematic == false && raster.IsSegmented == false &&
               (raster.ColorizerType == RasterColorizerType.StretchColorizer || raster.ColorizerType == RasterColorizerType.RGBColorizer);
      }
    }

    internal static async Task LaunchClassificationWizard()
    {
      // Does nothing if the wizard pane cannot be found under its id.
      if (GetImageClassificationWizardDockPane() is not { } dockPane)
        return;
      await dockPane.ActivateAsync();
    }

    internal static bool CanShowMensurationResults => MappingInternal.ActiveMapView != null;
    internal static async Task ShowMensurationResults()
    {
      if (!CanShowMensurationResults)
        return;
      // The view is captured once after the property check, so a view that closed between the two
      // reads still ends the call rather than passing null on.
      if (MappingInternal.ActiveMapView is not { } mapView)
        return;
      await MensurationManager.ShowMensurationResultsAsync(mapView);
    }

    /// <summary>
    /// Async void: the options view model is initialized before the modal dialog opens, and the
    /// caller cannot await it or observe its failures.
    /// </summary>
    internal static async void ShowMensurationOptions()
    {
      var mensurationOptVM = new MensurationOptionsViewModel();
      await mensurationOptVM.InitializeAsync();
      DialogManager.ShowDialog(mensurationOptVM);
    }

    /// <summary>
    /// Every selected layer must be a raster layer; any other layer in the selection, or a null
    /// selection, gives false. With a positive n the raster count must equal n; with the default it
    /// must be at least two. For example, two rasters plus a feature layer fail because 2 differs
    /// from 3, and three rasters pass Composite but fail Difference.
    /// </summary>
    private static bool AreRasterLayersSelected(int n = -1)
    {
      var selected = MappingInternal.ActiveTOC.SelectedLayers;
      if (selected is null)
        return false;

      var rasterLayers = selected.Where(it => it is IInternalBasicRasterLayer).ToList();
      if (rasterLayers.Count != selected.Count)
        return false;

      if (n > 0)
        return rasterLayers.Count() == n;

      return rasterLayers.Count() > 1;
    }
    
    /// <summary>
    /// Clip and ClipInside require exactly one selected raster and pass the same process id,
    /// differing only in the boolean passed on. Exceptions are traced and not rethrown.
    /// </summary>
    internal static async Task Clip()
    {
      try
      {
        if (!AreRasterLayersSelected(1))
          return;

        await CreateFunctionRasterLayerFromProcess("{DFF0D3B8-FD42-4250-BE65-842828DC8E99}-&-{F72BE5E4-FA3F-4626-95CF-4A78102F5F6E}", true);
      }
      catch (System.Exception ex)
      {
        Trace.WriteLine("---------- Begin: Process.Clip() ---------------");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("---------- End: Process.Clip() ---------------");
      }
    }

    internal static async Task ClipInside()
    {
      try
      {
        if (!AreRasterLayersSelected(1))
          return;

        await CreateFunctionRasterLayerFromProcess("{DFF0D3B8-FD42-4250-BE65-842828DC8E99}-&-{F72BE5E4-FA3F-4626-95CF-4A78102F5F6E}", false);
      }
      catch (System.Exception ex)
      {
        Trace.WriteLine("---------- Begin: Process.Mask() ---------------");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("---------- End: Process.Mask() ---------------");
      }
    }

    /// <summary>
    /// Composite and Mosaic accept two or more selected rasters and also pass a resource name along
    /// with the process id.
    /// </summary>
    internal static async Task Composite()
    {
      try
      {
        if (!AreRasterLayersSelected())
          return;

        await CreateFunctionRasterLayerFromProcess("{B314F443-3D35-4e34-A389-C0822A187395}-&-{93FEFAAF-60F4-4AFD-9834-8ED682C67B6B}", true, RasterResources.Composite);
      }
      catch (System.Exception ex)
      {
        Trace.WriteLine("---------- Begin: Process.Composite() ---------------");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("---------- End: Process.Composite() ---------------");
      }
    }

    /// <summary>
    /// Difference needs exactly two selected rasters. Its id string carries an operation parameter
    /// appended after a pipe.
    /// </summary>
    internal static async Task Difference()
    {
      try
      {
        if (!AreRasterLayersSelected(2))
          return;

        await CreateFunctionRasterLayerFromProcess("{3ECB15F2-6443-443E-9228-659328507FEE}" + "|Operation:2", true);
      }
      catch (System.Exception ex)
      {
        Trace.WriteLine("---------- Begin: Process.Difference() ---------------");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("---------- End: Process.Difference() ---------------");
      }
    }

    internal static async Task Mosaic()
    {
      try
      {
        if (!AreRasterLayersSelected())
          return;

        await CreateFunctionRasterLayerFromProcess("{33C422D8-B2E5-4ba3-BDD3-2D6000E49723}-&-{94F10296-5868-4b2d-9596-E17BDD077E25}", true, RasterResources.Mosaic);
      }
      catch (System.Exception ex)
      {
        Trace.WriteLine("---------- Begin: Process.Mosaic() ---------------");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("---------- End: Process.Mosaic() ---------------");
      }
    }

    internal static PixelEditor PixelEditor
    {
      get { return PixelEditor.Instance; }
    }

    internal static void ShowImageInformationDockPane()
    {
      ImageInformationDockPaneViewModel.Show();
    }

    internal static ChangeDetectionWizardDockPaneViewModel GetChangeDetectionWizardDockPane()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_changeDetectionWizard") is not ChangeDetectionWizardDockPaneViewModel dockPane)
        return null;
      return dockPane;
    }

    internal static async Task LaunchChangeDetectionWizardAsync()
    {
      // Activation is skipped when the pane found under the id is missing or is not of this view
      // model type.
      if (GetChangeDetectionWizardDockPane() is not { } dockPane)
        return;
      await dockPane.ActivateAsync();
    }

    internal static async Task LaunchHostedImageryWizard()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_hostedImageryWizard") is not HostedImageryWizardDockPaneViewModel dockPane)
        return;
      await dockPane.ActivateAsync();
    }

    internal static async Task LaunchAnomalyDetectionWizardAsync()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_anomalyDetectionWizard") is not AnomalyDetectionWizardDockPaneViewModel dockPane)
        return;
      await dockPane.ActivateAsync();
    }

    internal static void ShowSpectralLibraryBrowseDockPane()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_spectralLibraryBrowseDockPane") is not SpectralLibraryBrowseDockPaneViewModel dockPane)
        return;
      // Activation here is synchronous, unlike the wizard launches, which await ActivateAsync.
      dockPane.Activate();
    }

    internal static async Task LaunchTargetDetectionWizardAsync()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_targetDetectionWizard") is not TargetDetectionWizardDockPaneViewModel dockPane)
        return;
      await dockPane.ActivateAsync();
    }

    internal static void ShowNewSpectralViewer()
    {
      // A null pane from the manager ends the call. Otherwise the new viewer is shown, and the
      // open project, if any, is marked as having unsaved changes.
      var pane = SpectralSignatureViewerManager.Instance.CreateSpectralSignatureViewer(null);
      if (pane is null)
        return;

      pane.Activate();
      Project.Current?.SetDirty();
    }
    #endregion

    /// <summary>
    /// Create XML elements
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    /// <returns> name/value in xml string</returns>
    static internal string MakeXmlString(string name, string value)
    {
      // The name fills both tags and the value goes in between exactly as given. For example,
      // ("Band", "3") gives <Band>3</Band>.
      return string.Format("<{0}>{1}</{0}>", name, value);
    }
  }
}
