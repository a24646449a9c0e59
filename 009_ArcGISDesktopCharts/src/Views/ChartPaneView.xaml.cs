/*
 * A user control whose content comes from its XAML markup.
 */
namespace ArcGIS.Desktop.Charts.Views
{
  /// <summary>The chart pane's view.</summary>
  internal partial class ChartPaneView : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// InitializeComponent builds that markup into the control.
    /// </summary>
    public ChartPaneView() => InitializeComponent();
  }
}
