/*
 * COM interface matched by its GUID and based on IUnknown; ShowDialog takes IsSecureURLInfo by
 * ref, so fields the dialog sets come back to the caller.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core
{
  [ComImport, Guid("16567A68-3050-4F18-BB4F-6DB89E67F328"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
   EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IIsSecureURLDialog
  {
    /// <summary>
    /// Show the IsSecureURLDialog
    /// </summary>
    /// <param name="info"></param>
    void ShowDialog(ref IsSecureURLInfo info);
  }
}
