/*
 * Declares a COM callback interface based on IUnknown that IPrinterService feeds during
 * enumeration. Its calls add printer info, pages with id and size, and bins with id. Further calls
 * name the default printer, page and bin, and pass the default paper id, bin id and orientation.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("14A8A92A-B42C-4636-A5DB-0AF7F2FA4784")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPrinterSync
    {
        void AddPrinterInfo([In] ref PrinterInfo info);

        void PrinterDefaultIds(int defaultPaperId, int defaultBinId, int orientation);

        void AddPage(string page, int paperId, double width, double height);

        void AddBin(string bin, int binID);

        void AddDefaultPage(string page);

        void AddDefaultBin(string bin);

        void AddDefaultPrinter(string printer);
    }
}
