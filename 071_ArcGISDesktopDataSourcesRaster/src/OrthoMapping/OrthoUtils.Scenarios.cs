using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    /// <summary>
    /// The observable record over the property set held under the name in the parameters; a record
    /// without a set when the parameters hold none there.
    /// </summary>
    public static ObservableNativePSWrapper MakeValuePsObservable(INativePropertySet parameters, string name, ONPSWSyncMode syncMode) =>
      GetValue<INativePropertySet>(parameters, name) is INativePropertySet nested ? MakeObservable(nested, syncMode) : new ObservableNativePSWrapper();

    /// <summary>
    /// The reality mapping scenarios a workspace of the type takes (scenario name to its shown text):
    /// drone for drone workspaces, nadir and oblique for aerial ones, satellite for satellite ones.
    /// </summary>
    public static Dictionary<string, string> GetSupportedScenarioTypes(esriOrthoWksType wksType)
    {
      var names = wksType switch
      {
        esriOrthoWksType.Satellite => new[] { Constants.c_RM_ScenarioType_Satellite },
        esriOrthoWksType.AerialDigital or esriOrthoWksType.AerialScanned => new[] { Constants.c_RM_ScenarioType_Nadir, Constants.c_RM_ScenarioType_Oblique },
        _ => new[] { Constants.c_RM_ScenarioType_Drone },
      };
      var scenarios = new Dictionary<string, string>();
      foreach (var name in names)
        scenarios[name] = name;
      return scenarios;
    }
  }
}
