/*
 * Declares the COM interface of a layout viewer. It opens a layout with four double coordinates,
 * controls zoom by whole page, page width or a percentage, and receives page-change notices naming
 * elements. It also activates an element by map name and hit-tests elements into a BSTR name. It
 * reads back the page's client rectangle as a RECT struct.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Win32;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
  [Guid("DC29C2ED-26B9-4194-880C-3A8855B608AA"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface ILayoutViewer
  {
    void OpenLayout(int repositoryId, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, double xMin, double yMin, double xMax, double yMax);

    void ZoomToWholePage();

    void ZoomToPageWidth();

    double GetZoomPercentage();

    void SetZoomPercentage(double percentage);

    void NotifyPageChanged(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] elementNames, PageUpdateHint hint);

    void ActivateElement([MarshalAs(UnmanagedType.BStr), In] string mapName, [MarshalAs(UnmanagedType.VariantBool), In] bool shadeExterior);

    [return: MarshalAs(UnmanagedType.BStr)]
    string HitTestElement();

    /// <summary>
    /// The RECT comes back by value as the native out-value and is copied into a managed struct.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Struct)]
    RECT GetPageClientRect();
  }
}
