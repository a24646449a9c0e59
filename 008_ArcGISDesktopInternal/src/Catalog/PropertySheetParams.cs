namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The property sheet an item asks for itself: the sheet's id, its title and the data handed to its pages.
  /// </summary>
  public class PropertySheetParams
  {
    public string Title { get; set; }
    public string SheetId { get; set; }
    public object CustomData { get; set; }
  }
}
