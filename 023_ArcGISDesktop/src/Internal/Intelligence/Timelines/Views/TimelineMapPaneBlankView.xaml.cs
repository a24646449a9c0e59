/*
 * Code-behind for the map pane's blank-state view; the constructor only loads its XAML content.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Views
{
    /// <summary>
    /// Interaction logic for TimelineMapPaneBlankView.xaml
    /// </summary>
    internal partial class TimelineMapPaneBlankView
  {
    public TimelineMapPaneBlankView()
    {
      InitializeComponent();
    }
  }
}
