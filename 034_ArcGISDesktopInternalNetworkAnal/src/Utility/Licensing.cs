using ArcGIS.Core.Licensing;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// The product licence level and the network analyst extension, as the application's licensing
  /// answers them; the module sets the licence states from these.
  /// </summary>
  internal static class Licensing
  {
    /// <summary>
    /// The code that the licensing takes for the network analyst extension (the one the
    /// catalog's network dataset pages check).
    /// </summary>
    private const int NetworkAnalystExtensionCode = 8;

    internal static bool HasStandardLicense() => LicenseInformation.Level >= LicenseLevels.Standard;

    internal static bool HasAdvancedLicense() => LicenseInformation.Level >= LicenseLevels.Advanced;

    internal static bool HasNetworkAnalystExtensionLicense(bool updateAppState = false)
    {
      bool hasLicense = LicenseInformation.IsCheckedOut((LicenseCodes)NetworkAnalystExtensionCode);
      if (updateAppState)
      {
        if (hasLicense)
          FrameworkApplication.State.Activate(Constants.Licensing.HasNetworkAnalystExtensionLicense);
        else
          FrameworkApplication.State.Deactivate(Constants.Licensing.HasNetworkAnalystExtensionLicense);
      }
      return hasLicense;
    }
  }
}
