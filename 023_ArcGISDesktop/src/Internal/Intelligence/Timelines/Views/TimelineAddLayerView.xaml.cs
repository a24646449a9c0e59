/*
 * Code-behind for a Pro window whose constructor loads its XAML-defined content through
 * InitializeComponent.
 */
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Views
{
  /// <summary>
  /// Interaction logic for TimelineAddLayerView.xaml
  /// </summary>
  internal partial class TimelineAddLayerView : ProWindow
  {
    public TimelineAddLayerView()
    {
      InitializeComponent();
    }
  }
}
