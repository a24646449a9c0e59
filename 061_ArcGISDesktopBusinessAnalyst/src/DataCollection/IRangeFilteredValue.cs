/*
 * A filtered value given as an integer low and high.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IRangeFilteredValue :  IFilteredValue
  {
    int LowValue { get; }
    int HighValue { get; }
  }
}
