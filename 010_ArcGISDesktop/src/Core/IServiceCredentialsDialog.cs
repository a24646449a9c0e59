using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// IUnknown-based, so calls go through the vtable; ShowDialog must stay the first method.
  /// </summary>
  [ComImport, Guid("8BCB7493-3614-4807-9F83-12E1C340BD46"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
   EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IServiceCredentialsDialog
  {
    /// <summary>
    /// Shows the Service Credentials Dialog to the user
    /// </summary>
    /// <param name="info"></param>
    void ShowDialog(ref ServiceCredentialsInfo info);
  }
}
