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
  /// A filter of an integer range.
  /// </summary>
  internal class RangeFilter : IRangeFilter
  {
    public RangeFilter(string id, string alias, int minValue, int maxValue)
    {
      ID = id;
      Alias = alias;
      MinValue = minValue;
      MaxValue = maxValue;
    }

    public string ID { get; }

    public string Alias { get; }

    public int MinValue { get; }

    public int MaxValue { get; }

    /// <summary>
    /// The merged filter keeps this filter's id and alias and spans both ranges.
    /// </summary>
    public IRangeFilter Merge(IRangeFilter other)
    {
      return new RangeFilter(ID, Alias, Math.Min(MinValue, other.MinValue), Math.Max(MaxValue, other.MaxValue));
    }

    /// <summary>
    /// A variable's value for the filter is a number, a range of its own.
    /// </summary>
    public IFilteredValue ParseValue(string value)
    {
      int number = int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
      return new RangeFilteredValue(ID, number, number);
    }

    public T Match<T>(Func<IEnumerableFilter, T> onEnum, Func<IRangeFilter, T> onRange)
    {
      return onRange(this);
    }

    public void Match(Action<IEnumerableFilter> onEnum, Action<IRangeFilter> onRange)
    {
      onRange(this);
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

  /// <summary>
  /// A variable's value for a range filter.
  /// </summary>
  internal class RangeFilteredValue : IRangeFilteredValue
  {
    public RangeFilteredValue(string filterID, int lowValue, int highValue)
    {
      FilterID = filterID;
      LowValue = lowValue;
      HighValue = highValue;
    }

    public string FilterID { get; }

    public int LowValue { get; }

    public int HighValue { get; }
  }
}
