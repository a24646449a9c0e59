/*
 * View model for a raster type property page that holds a single setting, the camera file path.
 * InitializeAsync reads the CameraFile value from the manager's property set, then clears the
 * modified flag and creates the browse command. CommitAsync writes the path back only when the
 * page is modified. SelectCameraFile opens a file browser and stores the chosen path through the
 * CameraFile setter, which marks the page as modified.
 */
using System.Threading.Tasks;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  internal class MatchATViewModel : RasterTypePropertyPageBase
  {
    string _cameraFile = string.Empty;

    private RelayCommand _selectCameraFileCommand = null;

    /// <summary>
    /// The finalizer disconnects the browse command if InitializeAsync created it.
    /// </summary>
    ~MatchATViewModel()
    {
      _selectCameraFileCommand?.Disconnect();
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      // Returns early without a manager or property set, so the path stays empty and the command
      // is not created.
      if (this.RasterTypePropertiesManager == null)
        return;

      INativePropertySet props = this.RasterTypePropertiesManager.GetRasterTypeProperties();
      if (props == null)
        return;

      var val = props.GetValue("CameraFile");
      // Only a string value is taken; a value of any other type leaves the path unchanged.
      if (val != null && val is string)
      {
        CameraFile = val as string;
      }
      IsModified = false;

      _selectCameraFileCommand = new RelayCommand(() => SelectCameraFile(), true);
    }

    protected override Task CommitAsync()
    {
      // Unmodified pages skip the write; Task.FromResult(0) returns a task that has already
      // completed.
      if (!base.IsModified || this.RasterTypePropertiesManager == null)
        return Task.FromResult(0);

      INativePropertySet props = this.RasterTypePropertiesManager.GetRasterTypeProperties();
      if (props != null)
      {
        props.SetValue("CameraFile", _cameraFile);
        this.RasterTypePropertiesManager.PropertiesModified = true;
      }

      return Task.FromResult(0);
    }

    public string CameraFile
    {
      get
      {
        return _cameraFile;
      }
      set
      {
        SetProperty(ref _cameraFile, value, () => CameraFile);
        // Set on every assignment; InitializeAsync clears it after the load.
        IsModified = true;
      }
    }

    public RelayCommand OnSelectCameraFileCommand => _selectCameraFileCommand;

    public void SelectCameraFile()
    {
      string path = string.Empty;
      BrowseProjectFilter bf = new BrowseProjectFilter();
      bf.AddFilter(DataSourcesRasterUtils.CreateBrowseFilesFilter("Match-AT Camera Files (Camera)", string.Empty));
      // The second filter, *.*, lets any file be chosen.
      bf.AddFilter(DataSourcesRasterUtils.CreateBrowseFilesFilter("All Files", "*.*"));
      bf.BrowsingFilesMode = true;

      // The path is assigned only when the browse returns true; otherwise the current path is
      // kept.
      bool result = BrowseFile(RasterResources.RTSelectCameraFileTitle, bf, out path);
      if (result)
        CameraFile = path;
    }
  }
}
