namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// MoveFinished follows one or more Move events once a reorder completes.
    /// </summary>
    internal enum BookmarkEvent
    {
      Add,
      Update,
      Remove,
      Move,
      MoveFinished,
      Clear,
      Reset
    }
}
