using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Bound to native code by this GUID; ShowDialog takes the first slot after IUnknown's three.
  /// </summary>
  [ComImport, Guid("58531A7A-FBDA-453C-AC48-5452700D01A4"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
   EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IProxyCredentialsDialog
  {

    /// <summary>
    /// Shows the Proxy Credentials dialog to the user
    /// </summary>
    /// <param name="info"></param>
    void ShowDialog(ref ProxyCredentialsInfo info);
  }
}
