using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.TerritoryDesign.Utils
{
  /// <summary>
  /// The licence check of the territory design commands: the tools come with the Business Analyst
  /// extension (their gallery stands on its ribbon), so they ask whether that extension's licence is
  /// checked out, as its gallery does.
  /// </summary>
  internal static class LicensingUtils
  {
    internal const int c_Licensing_BusinessAnalystExtensionCode = 33;

    [DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = false)]
    [return: MarshalAs(UnmanagedType.U1)]
    static extern bool IsExtensionLicenseCheckedOut(int extensionCode);

    /// <summary>
    /// Null until the first query; after that the checked-out result is kept for the session.
    /// </summary>
    static bool? _cachedTDLicense = null;

    internal static bool HasTerritoryDesignExtensionLicense()
    {
      if (_cachedTDLicense == null)
        _cachedTDLicense = IsExtensionLicenseCheckedOut(c_Licensing_BusinessAnalystExtensionCode);
      return (bool)_cachedTDLicense;
    }
  }
}
