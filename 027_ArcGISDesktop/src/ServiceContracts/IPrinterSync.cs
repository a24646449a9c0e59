/*
 * Declares the COM sink that IPrinterService calls such as GetInstalledPrinters receive. The
 * native side reports printers, paper sizes, bins, defaults and orientation by calling these
 * methods one entry at a time.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;

namespace ServiceContracts
{
  [Guid("14A8A92A-B42C-4636-A5DB-0AF7F2FA4784"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface IPrinterSync
  {
    /// <summary>
    /// info is a struct passed by ref with In only, so nothing the receiver changes in it is copied
    /// back to the native caller.
    /// </summary>
    void AddPrinterInfo([MarshalAs(UnmanagedType.Struct), In] ref PrinterInfo info);

    void PrinterDefaultIds([MarshalAs(UnmanagedType.I4), In] int defaultPaperId, [MarshalAs(UnmanagedType.I4), In] int defaultBinId, [MarshalAs(UnmanagedType.I4), In] int orientation);

    void AddPage([MarshalAs(UnmanagedType.BStr), In] string page, [MarshalAs(UnmanagedType.I4), In] int paperId, [MarshalAs(UnmanagedType.R8), In] double width, [MarshalAs(UnmanagedType.R8), In] double height);

    void AddBin([MarshalAs(UnmanagedType.BStr), In] string bin, [MarshalAs(UnmanagedType.I4), In] int binID);

    void AddDefaultPage([MarshalAs(UnmanagedType.BStr), In] string page);

    void AddDefaultBin([MarshalAs(UnmanagedType.BStr), In] string bin);

    void AddDefaultPrinter([MarshalAs(UnmanagedType.BStr), In] string printer);
  }
}
