/*
 * Answers whether extension licenses are checked out by asking native code. The params overload
 * caches each code's answer, never clearing it, and returns true if any code is licensed; the
 * single-code overload asks native code on every call.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal class LicenseUtil
  {
    private static Dictionary<LicenseCode, bool> _licenseMap = new Dictionary<LicenseCode, bool>();
    internal static bool IsLicensed(params LicenseCode[] licenseCodes)
    {
      if (licenseCodes == null || licenseCodes.Length == 0) return false;

      bool licensed = false;
      foreach (LicenseCode licenseCode in licenseCodes)
      {
        if (!_licenseMap.ContainsKey(licenseCode))
        {
          _licenseMap[licenseCode] = NativeMethods.IsExtensionLicenseCheckedOut((int)licenseCode);
        }

        licensed |= _licenseMap[licenseCode];
      }
      return licensed;
    }
    internal static bool IsLicensed(LicenseCode licenseCode)
    {
      return NativeMethods.IsExtensionLicenseCheckedOut((int)licenseCode);
    }

    /// <summary>
    /// Passing an explicit array selects the cached params overload.
    /// </summary>
    internal static bool IsTopographicLicensed()
    {
      return IsLicensed(new LicenseCode[] {
        LicenseCode.TopographicMapping,
        LicenseCode.Defense,
        LicenseCode.ProductionMapping});
    }
  }
}
