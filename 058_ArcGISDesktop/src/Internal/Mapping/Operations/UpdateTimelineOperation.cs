namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>Changes properties of a timeline (entry i sets properties[i] to values[i]); call on the worker thread.</summary>
  internal static class UpdateTimelineOperation
  {
    /// <summary>Applies the changes to the timeline's definition. The changes are not kept on the undo stack (no timeline operation category holds them).</summary>
    internal static void CreateAndApplyOperation(Timeline timeline, TimelineProperty[] properties, object[] values, bool addToUndoStack)
    {
      timeline?.UpdateTimelineProperties(properties, values);
    }
  }
}
