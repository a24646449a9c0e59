using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The viewer pane (a map view's or an animation frame's) whose state changed, with the state it now has.</summary>
  public sealed class ViewerPaneStateChangedEventArgs : EventArgs
  {
    public ViewerPaneStateChangedEventArgs(ViewerPaneViewModel pane, bool isEnabled)
    {
      Pane = pane;
      IsEnabled = isEnabled;
    }

    public ViewerPaneViewModel Pane { get; }

    public bool IsEnabled { get; }
  }
}
