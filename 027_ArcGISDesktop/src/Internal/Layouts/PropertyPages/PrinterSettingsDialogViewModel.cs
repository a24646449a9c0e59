using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  /// <summary>
  /// Stand-in for the printer settings dialog (a device dialog: the printers, their papers and their properties are
  /// the system's print spooler's, which no part reaches). It hands its callers the paper and printer preferences
  /// they read after it closes, left as the test page entry, which every caller treats as a cancel: the page, its
  /// margins and its printer preferences stay as they were.
  /// </summary>
  internal class PrinterSettingsDialogViewModel : ViewModelBase
  {
    public PrinterSettingsDialogViewModel(CIMPage page, out PaperDescriptor selectedPaper, out CIMPrinterPreferences printerPreferences)
    {
      selectedPaper = new PaperDescriptor(Resources.TestPageID, string.Empty, PaperSizes.DMPAPER_LETTER,
        page?.Width ?? 0, page?.Height ?? 0, false, null, string.Empty, false);
      printerPreferences = page?.PrinterPreferences;
      PrinterMargin = page?.Margin;
    }

    /// <summary>The margins of the printer's paper (the page's own while no printer is reached).</summary>
    public CIMMargin PrinterMargin { get; private set; }

    /// <summary>Whether the dialog offers to resize the elements with the page.</summary>
    public bool SupportsResizeElements { get; set; }

    /// <summary>Whether the dialog offers the printer's margins.</summary>
    public bool UseMargins { get; set; }
  }
}
