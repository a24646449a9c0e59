using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The info struct is passed by ref, so the dialog can write results back to the caller.
  /// </summary>
  [ComImport, Guid("78BC4456-EFA8-48CE-8F03-A922392FE551"),
      InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
      EditorBrowsable(EditorBrowsableState.Never)]
  internal interface ISSLCertificateDialog
  {
    /// <summary>
    /// Shows the SSL Certificate Dialog to the user
    /// </summary>
    /// <param name="info"></param>
    void ShowDialog(ref SSLCertificateInfo info);
  }
}
