using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// A filter with a fixed list of allowed values.
  /// </summary>
  internal class EnumerableFilter : IEnumerableFilter
  {
    public EnumerableFilter(string id, string alias, IList<string> allowedValues)
    {
      ID = id;
      Alias = alias;
      AllowedValues = allowedValues;
    }

    public string ID { get; }

    public string Alias { get; }

    public IList<string> AllowedValues { get; }

    /// <summary>
    /// The merged filter keeps this filter's id and alias and allows the values of both, each once.
    /// </summary>
    public IEnumerableFilter Merge(IEnumerableFilter other)
    {
      return new EnumerableFilter(ID, Alias, AllowedValues.Union(other.AllowedValues).ToList());
    }

    public IFilteredValue ParseValue(string value)
    {
      return new EnumerableFilteredValue(ID, value);
    }

    public T Match<T>(Func<IEnumerableFilter, T> onEnum, Func<IRangeFilter, T> onRange)
    {
      return onEnum(this);
    }

    public void Match(Action<IEnumerableFilter> onEnum, Action<IRangeFilter> onRange)
    {
      onEnum(this);
    }
  }

  /// <summary>
  /// A variable's value for an enumerable filter.
  /// </summary>
  internal class EnumerableFilteredValue : IEnumerableFilteredValue
  {
    public EnumerableFilteredValue(string filterID, string value)
    {
      FilterID = filterID;
      Value = value;
    }

    public string FilterID { get; }

    public string Value { get; }
  }
}
