/*
 * Declares the COM interface of a native printer service, addressed mostly by a full printer name
 * and sometimes a port. Printer lists, paper sizes and bins are not returned directly. They are
 * pushed into an IPrinterSync object that the caller passes to GetInstalledPrinters or
 * GetPrinterPapersAndBins. The remaining calls read or write PrinterData by ref, read margins,
 * imageable area or a custom page size through out doubles, and query status as a uint.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
  [Guid("27227AEA-A01B-4400-AFF2-03E189FF17A7"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface IPrinterService
  {
    /// <summary>
    /// The results of this call are delivered through printerSync's methods rather than a return
    /// value.
    /// </summary>
    void GetInstalledPrinters(IPrinterSync printerSync);

    /// <summary>
    /// printerSync receives the papers and bins, while bin comes back as an out BSTR beside the
    /// four int inputs.
    /// </summary>
    void GetPrinterPapersAndBins([MarshalAs(UnmanagedType.BStr), In] string printerFullName, [MarshalAs(UnmanagedType.BStr), In] string port, [MarshalAs(UnmanagedType.I4), In] int defaultPageId, [MarshalAs(UnmanagedType.I4), In] int defaultBinId, IPrinterSync printerSync, [MarshalAs(UnmanagedType.I4), In] int binID, [MarshalAs(UnmanagedType.BStr), Out] out string bin);

    void GetPrinterProperties([MarshalAs(UnmanagedType.BStr), In] string printerFullName, [MarshalAs(UnmanagedType.Struct), In, Out] ref PrinterData printProperties);

    void SetPrinterProperties([MarshalAs(UnmanagedType.BStr), In] string printerFullName, [MarshalAs(UnmanagedType.Struct), In, Out] ref PrinterData printProperties);

    void ShowPrinterDialog([In] IntPtr hWnd, [MarshalAs(UnmanagedType.BStr), In] string printerFullName);

    void SelectPaperFromDriver([MarshalAs(UnmanagedType.BStr), In] string printerFullName, [MarshalAs(UnmanagedType.I4), In] int paperBinID, [MarshalAs(UnmanagedType.I4), In] int paperSizeID, [MarshalAs(UnmanagedType.BStr), Out] out string paperName, [MarshalAs(UnmanagedType.BStr), Out] out string paperBinName, [MarshalAs(UnmanagedType.R8), Out] out double width, [MarshalAs(UnmanagedType.R8), Out] out double height);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDefaultPrinterName();

    void ClearAllProperties();

    /// <summary>
    /// The IntPtr result is passed through as a raw pointer-sized value; nothing in this interface
    /// frees it or says what it points to.
    /// </summary>
    IntPtr CopyPrinterProperties([MarshalAs(UnmanagedType.BStr), In] string printerFullName);

    /// <summary>
    /// The uint result has the same type GetStatusString takes, so a status read here can be passed
    /// straight to it.
    /// </summary>
    uint GetPrinterStatus([MarshalAs(UnmanagedType.BStr), In] string printerFullName);

    string GetStatusString(uint status);

    /// <summary>
    /// All six values are out doubles written by the native side and copied back after the call.
    /// </summary>
    void GetPrinterMargins([MarshalAs(UnmanagedType.BStr), In] string printerFullName, [MarshalAs(UnmanagedType.BStr), In] string port, [MarshalAs(UnmanagedType.R8), Out] out double left, [MarshalAs(UnmanagedType.R8), Out] out double top, [MarshalAs(UnmanagedType.R8), Out] out double right, [MarshalAs(UnmanagedType.R8), Out] out double bottom, [MarshalAs(UnmanagedType.R8), Out] out double deltaRight, [MarshalAs(UnmanagedType.R8), Out] out double deltaBottom);

    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool IsInstalled([MarshalAs(UnmanagedType.BStr), In] string printerFullName);

    void ClearPrinterProperties([MarshalAs(UnmanagedType.BStr), In] string printerFullName);

    void GetImageableArea([MarshalAs(UnmanagedType.BStr), In] string printerFullName, [MarshalAs(UnmanagedType.BStr), In] string port, [MarshalAs(UnmanagedType.R8), Out] out double left, [MarshalAs(UnmanagedType.R8), Out] out double top, [MarshalAs(UnmanagedType.R8), Out] out double right, [MarshalAs(UnmanagedType.R8), Out] out double bottom, [MarshalAs(UnmanagedType.R8), Out] out double xdpi, [MarshalAs(UnmanagedType.R8), Out] out double ydpi);

    void GetCustomPageSize([MarshalAs(UnmanagedType.BStr), In] string printerFullName, [MarshalAs(UnmanagedType.R8), Out] out double width, [MarshalAs(UnmanagedType.R8), Out] out double height);
  }
}
