namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Whether the view's drawing is paused; setting it pauses or resumes drawing (PauseDrawingChangedEvent tells of it).</summary>
    public bool DrawingPaused
    {
      get => MapViewInternal?.PauseDrawing ?? false;
      set
      {
        if (MapViewInternal != null)
          MapViewInternal.PauseDrawing = value;
      }
    }
  }
}
