/*
 * A filter with ID and alias that parses values and offers Match with one handler per kind,
 * enumerable or range.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  public interface IFilter
  {
    string ID { get; }
    string Alias { get; }
    IFilteredValue ParseValue(string value);
    T Match<T>(Func<IEnumerableFilter, T> onEnum, Func<IRangeFilter, T> onRange);
    void Match(Action<IEnumerableFilter> onEnum, Action<IRangeFilter> onRange);
  }
}
