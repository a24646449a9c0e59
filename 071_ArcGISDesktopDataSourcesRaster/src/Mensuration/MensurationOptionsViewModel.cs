using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>The mensuration options dialog's model: the surface 3D measurements use and the default symbols of each measurement kind.</summary>
  internal class MensurationOptionsViewModel : ViewModelBase
  {
    public string ElevationSourcePath => MensurationManager.ElevationSourcePath;

    public Dictionary<string, object> DefaultSymbols { get; private set; } = new Dictionary<string, object>();

    public async Task InitializeAsync()
    {
      DefaultSymbols = await MensurationManager.GetDefaultSymbolsAsync() ?? new Dictionary<string, object>();
      NotifyPropertyChanged(nameof(DefaultSymbols));
    }
  }
}
