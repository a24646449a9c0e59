using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The product licence level as the licensing service answers it (100 Basic, 200 Standard,
  /// 300 Advanced; no licence answers below them).
  /// </summary>
  internal static partial class LicensingUtilities
  {
    private const int c_LicensingLevel_Advanced = 300;

    public static bool HasAdvancedLicense()
    {
      return LicenseManager.LicensingService.GetLicenseLevel() >= c_LicensingLevel_Advanced;
    }

    /// <summary>
    /// Whether the Data Reviewer extension is licensed beyond its basic level: its state is the
    /// licensing's to activate, and is only read here (the callers ask without updating it).
    /// </summary>
    public static bool HasReviewerExtensionLicense(bool updateAppState) =>
      ArcGIS.Desktop.Framework.FrameworkApplication.State.Contains("esri_license_hasReviewerExtensionBeyondBasicLicenseState");
  }
}
