namespace ArcGIS.Desktop.Internal.Core.Events
{
  public partial class PortalAvailableStateEventArgs
  {
    /// <summary>The workflow pane's name for IsAvailable: whether the portal can be reached.</summary>
    public bool Available => IsAvailable;
  }
}
