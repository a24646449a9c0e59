namespace ArcGIS.Desktop.Internal.Editing.DifferenceEditing
{
  /// <summary>The view model of one conflict of a reconcile, as the conflicts tree shows it.</summary>
  internal class ConflictViewModel
  {
  }
}
