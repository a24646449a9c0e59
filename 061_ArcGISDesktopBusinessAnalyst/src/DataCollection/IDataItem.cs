/*
 * Item with typed Data; covariant out T lets IDataItem<string> pass as IDataItem<object>.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IDataItem<out T> : IItem
  {
    T Data { get; }
  }
}
