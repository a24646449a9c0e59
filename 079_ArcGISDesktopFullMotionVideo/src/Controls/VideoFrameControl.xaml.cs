using System.Windows.Controls;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
  /// <summary>
  /// Interaction logic for VideoFrameControl.xaml
  /// </summary>
  internal partial class VideoFrameControl : UserControl
  {
    /// <summary>
    /// The control is only a host for the Image element named VideoFrame; frames are supplied from
    /// outside this class.
    /// </summary>
    public VideoFrameControl()
    {
      InitializeComponent();
    }
  }
}
