using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// One value for each member of an enumeration, read and written by the member (the histograms
  /// keep their query state so for each kind of value they count).
  /// </summary>
  internal class ArrayByEnum<T, TEnum> where TEnum : struct, Enum
  {
    private readonly T[] _values = new T[Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Select(e => Convert.ToInt32(e)).DefaultIfEmpty(-1).Max() + 1];

    public T this[TEnum index]
    {
      get => _values[Convert.ToInt32(index)];
      set => _values[Convert.ToInt32(index)] = value;
    }
  }
}
