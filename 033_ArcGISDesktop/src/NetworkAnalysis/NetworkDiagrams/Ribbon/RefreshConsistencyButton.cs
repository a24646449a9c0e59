/*
 * Ribbon button that, on click, publishes an UpdateConsistency diagram-changed event for its
 * subscribers to handle.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  internal class RefreshConsistencyButton : DiagramButtonBase
  {
    public RefreshConsistencyButton() : base() { }

    protected override void OnClick()
    {
      base.OnClick();

      NetworkDiagramChangedEvent.Publish(DiagramEvent.UpdateConsistency);
    }
  }
}
