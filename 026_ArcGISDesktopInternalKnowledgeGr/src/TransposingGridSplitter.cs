namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The splitter that this part's views name: the program's transposing grid splitter (the data
  /// reviewer's source, compiled in here as well).
  /// </summary>
  internal class TransposingGridSplitter : ArcGIS.Desktop.Internal.DataReviewer.UpdateResults.TransposingGridSplitter
  {
  }
}
