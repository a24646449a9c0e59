/*
 * Declares a COM interface based on IUnknown for printers identified by full name. It enumerates
 * installed printers, papers and bins into an IPrinterSync callback. It also reads and writes
 * PrinterData properties and queries status, margins, imageable area and custom page size. It can
 * show the printer dialog for a window handle. Enumeration results arrive through the callback,
 * while the other members answer through return values or out parameters.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("27227AEA-A01B-4400-AFF2-03E189FF17A7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPrinterService
    {
        void GetInstalledPrinters(IPrinterSync printerSync);

        /// <summary>
        /// Pushes papers and bins into printerSync and also returns one bin string as an out BSTR,
        /// alongside the binID argument.
        /// </summary>
        void GetPrinterPapersAndBins(string printerFullName, string port, int defaultPageId, int defaultBinId, IPrinterSync printerSync, int binID, [MarshalAs(UnmanagedType.BStr)] out string bin);

        /// <summary>
        /// PrinterData passes by ref, so changes the callee makes to the struct are seen by the
        /// caller; SetPrinterProperties uses the same shape.
        /// </summary>
        void GetPrinterProperties(string printerFullName, ref PrinterData printProperties);

        void SetPrinterProperties(string printerFullName, ref PrinterData printProperties);

        void ShowPrinterDialog(nint hWnd, string printerFullName);

        void SelectPaperFromDriver(string printerFullName, int paperBinID, int paperSizeID, [MarshalAs(UnmanagedType.BStr)] out string paperName, [MarshalAs(UnmanagedType.BStr)] out string paperBinName, out double width, out double height);

        string GetDefaultPrinterName();

        void ClearAllProperties();

        nint CopyPrinterProperties(string printerFullName);

        /// <summary>
        /// The raw status is a uint that GetStatusString turns into text.
        /// </summary>
        uint GetPrinterStatus(string printerFullName);

        string GetStatusString(uint status);

        void GetPrinterMargins(string printerFullName, string port, out double left, out double top, out double right, out double bottom, out double deltaRight, out double deltaBottom);

        bool IsInstalled(string printerFullName);

        void ClearPrinterProperties(string printerFullName);

        void GetImageableArea(string printerFullName, string port, out double left, out double top, out double right, out double bottom, out double xdpi, out double ydpi);

        void GetCustomPageSize(string printerFullName, out double width, out double height);
    }
}
