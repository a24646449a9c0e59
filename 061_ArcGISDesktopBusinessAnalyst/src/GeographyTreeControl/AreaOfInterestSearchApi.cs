using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Views;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl
{
  /// <summary>
  /// The area of interest search: a standard geography unit chosen in the geography tree dialog,
  /// made into a layer by the standard geography trade area tool.
  /// </summary>
  internal static class AreaOfInterestSearchApi
  {
    /// <summary>
    /// Opens the geography tree of the current data source; null where the dialog is dismissed.
    /// </summary>
    public static async Task<GeoUnit> AreaOfInterestSearchDialog()
    {
      var settings = await DataSourceSettingsTools.GetDatasourceSettings();
      DataSourceInfo info = DataSourceSettingsTools.GetInfoFromSettings(settings).GetValueOrDefault();
      var levels = await QueuedTask.Run(() => BAServicesManager.Instance.StandardGeographiesService.GetGeographyLevelsList(info));
      var viewModel = new GeographyTreeViewModel(info, levels) { Level = levels.FirstOrDefault() };
      var window = new GeographyTreeWindow(viewModel) { Title = settings?.DisplayName, Owner = WindowTools.GetActiveWindow() };
      return window.ShowDialog().GetValueOrDefault() ? viewModel.GetGeoUnit() : null;
    }

    /// <summary>
    /// Runs the standard geography trade area tool on the unit (its level, its id in a list) into the
    /// project's geodatabase and gives the layer it adds to the map.
    /// </summary>
    public static async Task<FeatureLayer> RunStdGeo(GeoUnit geoUnit)
    {
      string name = Regex.Replace(geoUnit.Name ?? geoUnit.Id, @"\W", "_");
      string output = Path.Combine(Project.Current.DefaultGeodatabasePath, name);
      var result = await Geoprocessing.ExecuteToolAsync(Constants.GPToolPaths.GenerateStandardGeographyTradeAreas,
        Geoprocessing.MakeValueArray(geoUnit.LevelId, output, "LIST", null, null, geoUnit.Id),
        null, null, null, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
      if (result.IsFailed)
        return null;
      return await QueuedTask.Run(() => MapView.Active?.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().FirstOrDefault(layer => layer.Name == name));
    }
  }
}
