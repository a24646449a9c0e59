/*
 * Holds the code-behind for a dock pane user control and an exception type with no message.
 */
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.MotionImagery.VideoGeoreference {
  /// <summary>
  /// Interaction logic for StaticSensorDockPane.xaml
  /// </summary>
  internal partial class StaticSensorDockPane : UserControl {
    public StaticSensorDockPane() {
      InitializeComponent();
    }
  }

  /// <summary>
  /// Carries no data; only its type tells it apart from other exceptions.
  /// </summary>
  internal class PreviouslyHandledError : Exception {
    public PreviouslyHandledError() : base() { }
  }
}
