namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The splitter that this part's views name: the program's transposing grid splitter, which the mapping part
  /// holds for the data reviewer and this part.
  /// </summary>
  internal class TransposingGridSplitter : ArcGIS.Desktop.Internal.DataReviewer.UpdateResults.TransposingGridSplitter
  {
  }
}
