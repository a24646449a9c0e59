using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Framework
{
  public partial class FrameworkApplication
  {
    /// <summary>
    /// The regions that usage and error reports go to (key, name): the two built in and the ones
    /// listed under Software\ESRI\Settings\EUEI Regions, as the error reporter finds them.
    /// </summary>
    internal static Dictionary<string, string> EueiRegions
    {
      get
      {
        var regions = new Dictionary<string, string>
        {
          { "NorthAmerica", ArcGIS.Desktop.Framework.Properties.Resources.EueiRegionAmerica },
          { "EU", ArcGIS.Desktop.Framework.Properties.Resources.EueiRegionEU }
        };
        foreach (RegistryKey hive in new[] { Microsoft.Win32.Registry.LocalMachine, Microsoft.Win32.Registry.CurrentUser })
        {
          using (RegistryKey key = hive.OpenSubKey(@"Software\ESRI\Settings\EUEI Regions"))
          {
            foreach (string name in key?.GetSubKeyNames() ?? Array.Empty<string>())
            {
              if (!string.IsNullOrWhiteSpace(name) && !regions.ContainsKey(name))
                regions.Add(name, name);
            }
          }
        }
        return regions;
      }
    }

    internal static bool IsEueiRegionValid(string region) =>
      !string.IsNullOrWhiteSpace(region) && EueiRegions.Keys.Any(key => string.Compare(key, region, true) == 0);

    /// <summary>The region in force: the administrator's, else the user's, else the default.</summary>
    internal static string EueiRegion
    {
      get
      {
        string region = RegSettings.EueiRegionByAdmin;
        if (IsEueiRegionValid(region))
          return region;
        region = RegSettings.EueiRegionByCurrentUser;
        return IsEueiRegionValid(region) ? region : DefaultEueiRegion.ToString();
      }
      set => RegSettings.WriteEueiRegion(value);
    }
  }
}
