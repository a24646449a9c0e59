/*
 * An item ID reduced to one string value.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IItemID
  {
    string Value { get; }
  }
}
