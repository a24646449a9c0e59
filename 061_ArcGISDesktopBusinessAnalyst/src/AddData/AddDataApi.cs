using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;

namespace ArcGIS.Desktop.BusinessAnalyst.AddData
{
  /// <summary>
  /// The Add Business Analyst Data command.
  /// </summary>
  internal static class AddDataApi
  {
    /// <summary>
    /// Opens the Add Business Analyst Data dialog on the current data source; OK adds the data.
    /// </summary>
    public static async void OpenAddDataDialog()
    {
      var viewModel = new AddDataViewModel(await DataSourceSettingsTools.GetDatasourceSettings());
      await viewModel.InitializeAsync();
      var window = new AddDataWindow(viewModel) { Owner = WindowTools.GetActiveWindow() };
      if (window.ShowDialog().GetValueOrDefault())
        await viewModel.RunAsync();
    }
  }
}
