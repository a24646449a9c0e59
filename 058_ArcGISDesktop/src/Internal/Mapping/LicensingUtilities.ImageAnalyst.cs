using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class LicensingUtilities
  {
    private const int c_ImageAnalystExtensionCode = 86;
    private const string c_HasImageAnalystExtensionLicenseState = "esri_license_hasImageAnalystExtensionLicenseState";

    private static bool? _cachedImageAnalystLicense;

    [DllImport("UIFrameworkUtil.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "IsExtensionLicenseCheckedOut")]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool IsExtensionLicenseCheckedOut(int extensionCode);

    /// <summary>
    /// Whether the Image Analyst extension is checked out (asked once, then the answer is kept); on request the
    /// application's licence state is set to match it.
    /// </summary>
    public static bool HasImageAnalystExtensionLicense(bool updateAppState)
    {
      _cachedImageAnalystLicense ??= IsExtensionLicenseCheckedOut(c_ImageAnalystExtensionCode);
      if (updateAppState)
      {
        if (_cachedImageAnalystLicense.Value)
          FrameworkApplication.State.Activate(c_HasImageAnalystExtensionLicenseState);
        else
          FrameworkApplication.State.Deactivate(c_HasImageAnalystExtensionLicenseState);
      }
      return _cachedImageAnalystLicense.Value;
    }
  }
}
