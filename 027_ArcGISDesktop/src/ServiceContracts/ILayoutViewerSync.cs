/*
 * Declares a COM interface with the single callback OnSelectionComplete, which takes no arguments
 * and returns nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Controls;

namespace ServiceContracts
{
  [Guid("DC125A57-444F-487E-958B-2D85D3F37A80"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface ILayoutViewerSync
  {
    void OnSelectionComplete();
  }
}
