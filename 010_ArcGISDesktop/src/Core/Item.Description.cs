namespace ArcGIS.Desktop.Core
{
  public partial class Item
  {
    /// <summary>The item's description, as its item information holds it.</summary>
    public string Description => _itemInfoValue.description;
  }
}
