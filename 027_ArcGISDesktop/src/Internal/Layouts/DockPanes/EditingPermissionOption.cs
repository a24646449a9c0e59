namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>The PDF editing permission choices by their place in the pane's editing list.</summary>
  internal static class EditingPermissionOption
  {
    internal const int None = 0;
    internal const int InsertingDeletingRotating = 1;
    internal const int FillingSigning = 2;
    internal const int CommentingFillingSigning = 3;
    internal const int AnyExceptExtractingPagesCropping = 4;
  }
}
