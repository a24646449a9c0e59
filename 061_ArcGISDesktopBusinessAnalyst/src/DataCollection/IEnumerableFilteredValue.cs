/*
 * A filtered value holding one string value for its filter.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IEnumerableFilteredValue : IFilteredValue
  {
    string Value { get; }
  }
}
