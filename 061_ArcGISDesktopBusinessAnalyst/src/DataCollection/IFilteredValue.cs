/*
 * A value tied to a filter through that filter's ID.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IFilteredValue
  {
    string FilterID { get; }
  }
}
