using ArcGIS.Desktop.Framework.Contracts;


namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class LayoutsModule
  {
    /// <summary>Forgets a layout that its owner made (a report's layout whose report was removed).</summary>
    internal void RemoveExternalLayout(string layoutPath) => RemoveLayout(layoutPath);

    /// <summary>A layout or report pane that closes ends the element sketch going on in its view.</summary>
    internal void OnPaneClosingInternal(Pane pane, ArcGIS.Desktop.Framework.Events.CancelRoutedEventArgs e)
    {
      if (e?.Cancel != true)
        CancelSketchingIn(pane);
    }

    /// <summary>A layout or report pane that is left ends the element sketch going on in its view.</summary>
    internal void OnPaneDeactivatedInternal(Pane outgoingPane) => CancelSketchingIn(outgoingPane);

    private static void CancelSketchingIn(Pane pane)
    {
      if (pane is LayoutPaneViewModel layoutPane && layoutPane.LayoutViewInternal != null &&
          layoutPane.LayoutViewInternal == ActiveLayoutView && IsSketching)
        CancelSketching();
    }
  }
}
