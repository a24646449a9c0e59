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
      Reset,
      /// <summary>A bookmark added anew (the layouts part updates the layouts that show its map's bookmarks).</summary>
      AddNew,
      /// <summary>A map series page changed its map's bookmarks (a rename of existing bookmarks, then an add).</summary>
      MapSeriesUpdate,
      /// <summary>The map's bookmark selection changed as a whole, for one map path.</summary>
      MapSelectionUpdate
    }
}
