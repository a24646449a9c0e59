using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// An interface for plugin panes which contribute a print implementation to export/print.
  /// 
  /// These plugin panes should be nested as the content of a <see cref="PrintOptions"/> pane.
  /// </summary>
  public interface IInternalPrintPlugInPane
  {
    /// <summary>
    /// The caption of this print provider.  This will become a radio box in the <see cref="PrintOptions"/> plugin pane.
    /// </summary>
    string Caption { get; }

    /// <summary>
    /// The header to display on the backstage pane following selection.
    /// </summary>
    string Header { get; }

    /// <summary>
    /// If Id is not null or empty, this will track the selected state of this option.  This setting
    /// can be an empty string if this plugin pane can not be de-selected in favour of a different option.
    /// </summary>
    string Id { get; }

    /// <summary>
    /// The UI content to display on the 'settings' portion of the backstage pane, below the radio button selection.
    /// </summary>
    FrameworkElement Content { get; }

    /// <summary>
    /// returns a bool that indicates if the user should see the print tiling options.
    /// </summary>
    bool ShowTilingOptions {get;}

    /// <summary>
    /// Call this when the output print plugin option is activated.
    /// </summary>
    Task Refresh();

    /// <summary>
    /// Called when this output print plugin option has been selected but is no longer.
    /// </summary>
    void Clear();

    /// <summary>
    /// Called to initiate a map export/print job.
    /// </summary>
    /// <param name="printerSettings">Export settings</param>
    /// <param name="eventsCallback">Callback to use with export events.</param>
    /// <param name="progressor">background progressor object passed in from <see cref="CoreExportUtilities.ExportService"/></param>
    Task Print(BGLPrinterSettings printerSettings, IExportEventsCallback eventsCallback, BackgroundProgressor progressor);

    /// <summary>
    /// Determines whether it is valid to initiate a print job.
    /// </summary>
    bool CanPrint();

    /// <summary>
    /// Called to cancel a map export job initiated by <see cref="Print"/>.
    /// </summary>
    Task CancelPrint();

    /// <summary>
    /// Implementation of this event is required for this plugin pane to signal back to the parent
    /// <see cref="PrintOptions"/> pane that this provider now has an updated set of settings.
    /// </summary>
    event PropertyChangedEventHandler PlugInPropertyChanged;

  }
}
