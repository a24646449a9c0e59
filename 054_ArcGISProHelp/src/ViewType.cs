namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// What the help tab shows; a book is shown when one is selected in the contents.
  /// </summary>
  internal enum ViewType
  {
    Book
  }
}
