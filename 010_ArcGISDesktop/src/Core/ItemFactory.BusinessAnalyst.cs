namespace ArcGIS.Desktop.Core
{
  public sealed partial class ItemFactory
  {
    /// <summary>Whether <see cref="GetDataset"/> can open a dataset for the item (a dataset of a geodatabase).</summary>
    public bool CanGetDataset(Item item) => ArcGIS.Desktop.Internal.Core.DataFactory.CanGetDataset(item);
  }
}
