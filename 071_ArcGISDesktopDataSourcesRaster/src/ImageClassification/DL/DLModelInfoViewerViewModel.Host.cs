using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
  internal partial class DLModelInfoViewerViewModel
  {
    /// <summary>The page hosting the viewer; without one a report is made on the calling thread.</summary>
    private IContentsProviderHost _host;

    /// <summary>The viewer's state; Models holds one record a model (CreateDefaultModelInfoObject).</summary>
    public dynamic Settings { get; } = new ObservableDynamicObject();

    /// <summary>Asks for the folder the comparison report is saved in; empty when cancelled.</summary>
    private string OnBrowseReportFileSaveLocation()
    {
      var browser = new BrowseEnvironment("esri_browseDialogFilters_folders") { IsSaveMode = false, IsMultipleSelect = false };
      return BrowseDialog.ShowDialog(browser) == true ? browser.SelectedItems.FirstOrDefault()?.Path : "";
    }
  }
}
