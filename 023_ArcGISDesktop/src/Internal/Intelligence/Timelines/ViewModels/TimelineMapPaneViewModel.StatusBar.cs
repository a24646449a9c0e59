namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  internal sealed partial class TimelineMapPaneViewModel
  {
    private bool _areControlsColliding;

    /// <summary>Whether the status bar's controls, at the widest each has been, no longer fit beside each other (the view measures them).</summary>
    public bool AreControlsColliding
    {
      get => _areControlsColliding;
      set => SetProperty(ref _areControlsColliding, value);
    }
  }
}
