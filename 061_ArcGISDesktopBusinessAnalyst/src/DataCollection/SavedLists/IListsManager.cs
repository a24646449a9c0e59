namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.SavedLists
{
  /// <summary>
  /// Keeps the lists of items (variable IDs) that the user saved in the data browser.
  /// </summary>
  internal interface IListsManager<TItem>
  {
  }
}
