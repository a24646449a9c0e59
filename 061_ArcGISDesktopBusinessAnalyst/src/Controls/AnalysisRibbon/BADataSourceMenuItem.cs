using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.Environment;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.AnalysisRibbon
{
  /// <summary>
  /// The analysis gallery's header entry: the data source that the project's environment names now.
  /// </summary>
  public class BADataSourceMenuItem : PropertyChangedBase
  {
    private GpBADataSourceValue _gpBADataSourceValue;

    internal GpBADataSourceValue GpBADataSourceValue
    {
      get => _gpBADataSourceValue;
      private set => SetProperty(ref _gpBADataSourceValue, value, nameof(GpBADataSourceValue));
    }

    /// <summary>
    /// Reads the data source environment again (on the queued task).
    /// </summary>
    public async Task UpdateAsync()
    {
      GpBADataSourceValue = await QueuedTask.Run(() =>
      {
        IDataSourceService service = BAServicesManager.Instance.DataSourceService;
        return new GpBADataSourceValue(service.GetDataSource(service.GetDataSourceEnvironmentValue()));
      });
    }
  }
}
