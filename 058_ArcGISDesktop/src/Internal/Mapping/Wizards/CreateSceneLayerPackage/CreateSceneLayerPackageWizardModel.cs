using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage
{
  /// <summary>
  /// Wizard state: input, output folder, the package type worked out from the input, and the hosted
  /// tool controls.
  /// </summary>
  internal class CreateSceneLayerPackageWizardModel : PropertyChangedBase
  {
    private const string OSGB = ".osgb";
    /// <summary>
    /// Lowercase point cloud extensions; matches below depend on comparing against lowercased
    /// input.
    /// </summary>
    private readonly IList<string> _extensions = new List<string>{ ".laz", ".zlas", ".las", ".lasd" };

    public event EventHandler OnValidInput;
    private UserControl _gpContent;
    private ContentControl _gpProgress;

    private bool _scrollOnFinish;

    private SceneLayerPackageType _sceneLayerPackageType = SceneLayerPackageType.Undefined;
    /// <summary>
    /// Static so the module lookup is shared by every wizard instance; it stays null if the module
    /// is not found.
    /// </summary>
    private static IGPToolDialogHelper _gPToolDialogHelper;

    public CreateSceneLayerPackageWizardModel()
    {
      // False when the geoprocessing module is absent; the dock pane then never creates the wizard
      // control.
      IsWizardInitialized = (GPToolDialogHelper != null);
    }

    internal bool IsWizardInitialized { get; set; }

    internal IGPToolDialogHelper GPToolDialogHelper
    {
      get
      {
        // Load the module and if found - cast it to a IGPToolDialogHelper
        _gPToolDialogHelper ??= FrameworkApplication.FindModule("esri_geoprocessing_module") as IGPToolDialogHelper;
        return _gPToolDialogHelper;
      }
    }

    /// <summary>
    /// The layer selected from the rendered URL content
    /// </summary>
    public string LayerURL { get; set; }

    /// <summary>
    /// The currently selected input item
    /// </summary>
    public string InputItem { get; set; }

    /// <summary>
    /// The folder location to save the scene layer package
    /// </summary>
    public string OutputFolderPath { get; set; }

    public UserControl GpContent
    {
      get { return _gpContent; }
      internal set { SetProperty(ref _gpContent, value, () => GpContent); }
    }

    public ContentControl GpProgress
    {
      get { return _gpProgress; }
      internal set { SetProperty(ref _gpProgress, value, () => GpProgress); }
    }

    /// <summary>
    /// Gets or sets whether the Progress Messages window should auto-scroll to the end of the messages when the Progress Dialog opens.
    /// </summary>
    public bool ScrollOnFinish
    {
      get { return _scrollOnFinish; }
      internal set { SetProperty(ref _scrollOnFinish, value, () => ScrollOnFinish); }
    }
    internal SceneLayerPackageType SceneLayerPackageType
    {
      get { return _sceneLayerPackageType; }
      set
      {
        _sceneLayerPackageType = value;
      }
    }

    internal Item ProjectItem { get; set; }

    internal void NotifyInputValid()
    {
      // No lamda for handler... null check required
      OnValidInput?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Query the Scene Layer Package type from the selected input item
    /// </summary>
    /// <param name="selectedInputItem"></param>
    /// <returns>True if SLPK type is not undefined</returns>
    internal async Task<bool> QuerySceneLayerPackageTypeFromPath(string selectedInputItem)
    {
      // reset the package type to undefined
      SceneLayerPackageType = SceneLayerPackageType.Undefined;
      try
      {
        // check input is a valid folder path
        if (Utilities.IsValidFolderPath(selectedInputItem))
        {
          return CheckFolderContent(selectedInputItem);
        }

        // Anything not a folder is treated as a file path, so an unknown extension simply leaves
        // the type Undefined.
        await CheckSingleFile(selectedInputItem);
        return SceneLayerPackageType != SceneLayerPackageType.Undefined;
      }
      catch
      {

        return false;

      }
    }

    /// <summary>
    /// CheckSingleFile
    /// </summary>
    /// <param name="selectedInputItem"></param>
    private async Task CheckSingleFile(string selectedInputItem)
    {
      // Get the input file extension
      var fileExtension = System.IO.Path.GetExtension(selectedInputItem)?.ToLower();

      // Check for Point Cloud type
      if (_extensions.Any(item=> item.Equals(fileExtension, StringComparison.Ordinal)))
      {
        SceneLayerPackageType = SceneLayerPackageType.PointCloud;
      }

      // Check for Integrated Mesh type
      if (string.Equals(fileExtension, OSGB))
      {
        SceneLayerPackageType = SceneLayerPackageType.IntegratedMesh;
      }

      // check for 3D Layer
      else if (string.Equals(fileExtension, ".lyrx") || string.Equals(fileExtension, ".lyr"))
      {
        var packageType = SceneLayerPackageType.Undefined;
        // The layer file query runs on the queued worker thread; the result is assigned after
        // returning to this context.
        await QueuedTask.Run(() =>
        {
          return packageType = MappingModule.Current.MapAuthoringService.QuerySceneLayerPackageTypeFromLyrx(Project.Current.GetID(), selectedInputItem);
        });
        SceneLayerPackageType = packageType;
      }
    }

    /// <summary>
    /// Check the folder content for valid Scene Layer Package input 
    /// Point Cloud or Integrated Mesh type only
    /// Scene Layer Package cannot be of mixed type
    /// If there are equal number of Point Cloud and Integrated Mesh type .osbg will be scene layer type 
    /// (the 3D Layer folder path and .lyrx have been checked in previous steps)
    /// </summary>
    /// <param name="selectedInputItem"></param>
    private bool CheckFolderContent(string selectedInputItem)
    {
      // Only the top folder is scanned, not subfolders; counted case-insensitively.
      var pointCloudTypeCount = System.IO.Directory.GetFiles(selectedInputItem, "*.*")
                                                         .Where(x => _extensions.Contains(System.IO.Path.GetExtension(x), StringComparer.OrdinalIgnoreCase)).Count();

      var meshTypeCount = System.IO.Directory.GetFiles(selectedInputItem, "*.*")
                                             .Where(x=> string.Compare(System.IO.Path.GetExtension(x).ToLower(), OSGB) == 0).Count();

      if (pointCloudTypeCount == 0 && meshTypeCount == 0)
      {
        return false;
      }

      // A tie goes to IntegratedMesh, e.g. 2 .las and 2 .osgb gives IntegratedMesh; 3 and 2 gives
      // PointCloud.
      SceneLayerPackageType = pointCloudTypeCount > meshTypeCount ? SceneLayerPackageType.PointCloud : SceneLayerPackageType.IntegratedMesh;
      return true;

    }

    internal async Task Run_GPTool()
    {
      // The progress control is fetched once and reused on later runs.
      if (GpProgress == null)
        GpProgress = GPToolDialogHelper.ProgressControl as ContentControl;
      // Set before running so the progress messages scroll to the end when shown.
      ScrollOnFinish = true;
      await GPToolDialogHelper.Run(GpContent, GpProgress,
        GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.GPThread);

      if (Project.Current is {} project)
      {
        await QueuedTask.Run(() =>
        {
          // Refreshes the stored item path after the tool finishes; with no ProjectItem a null
          // path is passed.
          InternalProjectExtensions.GetInternal(project).RefreshProjectItems(ProjectItem?.Path);
        });
      }
    }
  }
}
