using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Layouts.Events;

namespace ArcGIS.Desktop.Layouts
{
  internal partial class LayoutPaneViewModel
  {
    /// <summary>Before the pane closes its view is announced (BeforeTabDestroy); a handler that cancels keeps the pane open.</summary>
    protected override void OnClosing(CancelRoutedEventArgs e)
    {
      var args = new LayoutViewEventArgs(LayoutView, LayoutViewEventHint.BeforeTabDestroy);
      LayoutViewEvent.Publish(args);
      if (args.Cancel)
        e.Cancel = true;
    }
  }
}
