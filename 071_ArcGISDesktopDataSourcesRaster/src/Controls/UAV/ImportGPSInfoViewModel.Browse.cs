using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
  internal partial class ImportGPSInfoViewModel
  {
    /// <summary>
    /// Picks the GPS (orientation) file; the new OrientationFile is parsed by the parameters'
    /// change handler. A cancelled browse changes nothing.
    /// </summary>
    private void OnBrowseGPSFile()
    {
      string path = RFxEditorUtils.ShowFileBrowser(RasterResources.RTUAVUASSelectGPSFile, "Text Files (*.txt;*.csv)|*.txt;*.csv|All Files (*.*)|*.*");
      if (string.IsNullOrEmpty(path))
        return;
      OrientationParameters.OrientationFile = path;
      if (OrientationParameters.GPSFilePropInfo != null)
        OrientationParameters.GPSFilePropInfo.PropertyValue = path;
    }

    /// <summary>Picks the folder of the images the GPS file names; a cancelled browse changes nothing.</summary>
    private void OnBrowseImagesFolder()
    {
      string path = RFxEditorUtils.ShowContentBrowser("esri_browseDialogFilters_folders", RasterResources.RTApplanixInputImagesFolder, false)?.FirstOrDefault()?.Path;
      if (string.IsNullOrEmpty(path))
        return;
      OrientationParameters.ImagesFolder = path;
    }
  }
}
