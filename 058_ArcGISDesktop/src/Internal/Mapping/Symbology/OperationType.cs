namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>Which step an undoable symbology operation last took.</summary>
  internal enum OperationType
  {
    None,
    Do,
    Undo,
    Redo,
  }
}
