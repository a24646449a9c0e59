/*
 * Code-behind for the video search view; it only loads its XAML content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV
{
  internal partial class VideoSearchView : UserControl
  {
    public VideoSearchView()
    {
      InitializeComponent();
    }

  }
}
