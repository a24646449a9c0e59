/*
 * Code-behind for the map pane's no-layers view; the constructor only loads its XAML content.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Views
{
  /// <summary>
  /// Interaction logic for TimelineMapPaneNoLayersView.xaml
  /// </summary>
  internal partial class TimelineMapPaneNoLayersView
  {
    public TimelineMapPaneNoLayersView()
    {
      InitializeComponent();
    }
  }
}
