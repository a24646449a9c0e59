using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Services.Interfaces;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.BusinessListings.Models
{
  /// <summary>
  /// The business listings output page's choice: the output feature class, proposed in the
  /// project's default geodatabase.
  /// </summary>
  internal class OutputPageModel
  {
    public OutputPageModel(IServicesManager servicesManager)
    {
      ServicesManager = servicesManager;
    }

    public IServicesManager ServicesManager { get; }

    public string OutputFilePath { get; set; }

    public string DefaultGeodatabasePath => Project.Current?.DefaultGeodatabasePath;

    /// <summary>
    /// Whether the tools run on the online data source, whose analysis consumes credits.
    /// </summary>
    public Task<bool> MayToolsConsumeCredits()
    {
      return QueuedTask.Run(() =>
      {
        IDataSourceService service = ServicesManager?.DataSourceService;
        return service != null && service.GetDataSource(service.GetDataSourceEnvironmentValue()).source == CalcSource.Online;
      });
    }
  }
}
