using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The display engine's settings service, as the core module calls it: it clears the local display
  /// caches when the project is reopened with the cache cleared. (The mapping part declares the
  /// service's settings members.)
  /// </summary>
  [ComImport]
  [Guid("AB6115B8-5D80-45B8-831E-C59FBDFAE9E3")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IDisplaySettingsService
  {
    void ClearLocalCaches();
  }
}
