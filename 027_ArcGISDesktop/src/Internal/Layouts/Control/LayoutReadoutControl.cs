using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  /// <summary>
  /// Stand-in for the layout pane's readout strip, whose markup no file holds (README, "Stand-ins"): a blank control
  /// that makes the readout's view model (the coordinates, zoom percent and tray of the active layout or map frame)
  /// its data context while it is loaded, and lets it go when unloaded.
  /// </summary>
  internal class LayoutReadoutControl : ContentControl
  {
    public LayoutReadoutControl()
    {
      // The pane view's data context (the pane's view model) is inherited; the readout takes its own.
      Loaded += (sender, e) =>
      {
        if (DataContext is not LayoutReadoutControlViewModel)
          DataContext = new LayoutReadoutControlViewModel();
      };
      Unloaded += (sender, e) =>
      {
        (DataContext as LayoutReadoutControlViewModel)?.Dispose();
        ClearValue(DataContextProperty);
      };
    }
  }
}
