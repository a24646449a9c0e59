/*
 * A data item: alias, ID, category, popularity, similarity score, decimals, new-and-notable flag,
 * filter values and raw data.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IItem
  {
    string Alias { get; }
    IDataItemID ID { get; }
    ICategory Category { get; }
    int Popularity { get; }
    double Similarity { get; }
    int Decimals { get; }
    bool NewAndNotable { get; }
    IList<IFilteredValue> FilterValues { get; }
    object Data { get; }
  }
}
