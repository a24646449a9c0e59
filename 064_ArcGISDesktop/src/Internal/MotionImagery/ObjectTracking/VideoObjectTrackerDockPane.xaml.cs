/*
 * Code-behind for a WPF user control; the constructor only builds its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
  /// <summary>
  /// Interaction logic for VideoObjectTrackerDockPane.xaml
  /// </summary>
  internal partial class VideoObjectTrackerDockPane : UserControl
  {
    public VideoObjectTrackerDockPane()
    {
      InitializeComponent();
    }
  }
}
