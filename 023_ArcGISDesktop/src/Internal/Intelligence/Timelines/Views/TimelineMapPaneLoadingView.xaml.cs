/*
 * Code-behind for the map pane's loading-state view; the constructor only loads its XAML content.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Views
{
  /// <summary>
  /// Interaction logic for TimelineMapPaneLoadingView.xaml
  /// </summary>
  internal partial class TimelineMapPaneLoadingView
  {
    public TimelineMapPaneLoadingView()
    {
      InitializeComponent();
    }
  }
}
