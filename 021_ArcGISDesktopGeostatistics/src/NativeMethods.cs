using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Geostatistics
{
  /// <summary>The framework's check of an extension's licence (by its extension code).</summary>
  internal static class NativeMethods
  {
    [DllImport("UIFrameworkUtil.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "IsExtensionLicenseCheckedOut")]
    internal static extern bool IsExtensionLicenseCheckedOut(int extensionCode);
  }
}
