/*
 * Code-behind for the metadata dock pane's view. It only builds the XAML-defined visual tree; the
 * metadata rows and their search filtering come from VideoMetadataDockPaneViewModel through
 * bindings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows.Controls;
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using ArcGIS.Desktop.FullMotionVideo.Videos;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
  [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "XAML generated")]
  [SuppressMessage("Style", "CA1707:Identifiers should not contain underscores", Justification = "XAML generated")]
  /// <summary>
  /// Interaction logic for VideoMetadataDockPane.xaml
  /// </summary>
  internal partial class VideoMetadataDockPane : UserControl
  {
    /// <summary>
    /// A public parameterless constructor lets the XAML loader and designer create the control.
    /// </summary>
    public VideoMetadataDockPane()
    {
      // Loads the compiled XAML; named elements stay null until this runs.
      InitializeComponent();
    }
  }
}
