namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interface for adding and removing cell edit capabilities to a datagrid cell.
  /// </summary>
  internal interface ICellEditHelper
  {
    /// <summary>
    /// Whether cell can be edited.
    /// </summary>
    bool CanEdit { get; }

    /// <summary>
    /// The column that was last in focus.
    /// </summary>
    string FocusedColumnName { get; set; }
  }
}
