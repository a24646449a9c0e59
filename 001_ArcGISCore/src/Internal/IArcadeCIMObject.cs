/*
 * Declares a COM interface whose two slots return a repository ID and a URI string for an object.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  [ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("2F68C2B4-15A6-4BEE-98FF-AA3794631C91")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IArcadeCIMObject
  {
    int GetRepositoryID();
    string GetURI();
  }
}
