/*
 * Declares calls for fetching a default linear unit format, sanitized HTML, JavaScript blocking
 * state, localized names, the resource folder and a per-layer cache sync check; as an IUnknown
 * interface its member order fixes vtable slots and must not change.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  //
  // Zusammenfassung:
  //     Defines a sync interface for retrieving localized values from pro UI
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("A5CD8051-3409-4520-BF55-B4C087F35E76")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IPopupSync
  {
    string GetDefaultLinearUnitFormat();

    string[] OnSanitizeHtmls(string[] strings);

    bool IsJavaScriptBlockedByUser();

    string[] GetLocalizedMitaDorNames();

    string GetResourceFolder();
    
    bool IsFloodSimCacheOutOfSync(int layerId);
  }
}
