namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The application's own undo and redo stacks (for work that no pane owns). The category chosen
  /// in the undo list limits which operations undo and redo take.
  /// </summary>
  internal class AppOperationManager : OperationManager
  {
    /// <summary>The category chosen in the undo list; empty for all.</summary>
    internal static string SelectedCategory { get; set; } = string.Empty;
  }
}
