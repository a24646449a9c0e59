using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ArcGIS.Desktop.Internal.Analyst3D
{
  /// <summary>
  /// An enum's values, each paired with its display name from a resource class's "EnumName__Value" string
  /// (a value with no such string shows its own name). Lists bind to it; the indexer gives a value's pair,
  /// the same instance the list holds; a value that two names share is listed once. A caller may drop pairs it does not offer.
  /// </summary>
  public class LocalizedEnum<T> : List<Tuple<T, string>> where T : struct, Enum
  {
    public LocalizedEnum(Type resourceType)
      : base(Enum.GetValues(typeof(T)).Cast<T>().Distinct().Select(value => Tuple.Create(value, GetDisplayName(resourceType, value))))
    {
    }

    public Tuple<T, string> this[T value]
    {
      get { return this.FirstOrDefault(item => EqualityComparer<T>.Default.Equals(item.Item1, value)); }
    }

    private static string GetDisplayName(Type resourceType, T value)
    {
      PropertyInfo property = resourceType.GetProperty(typeof(T).Name + "__" + value, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
      return property?.GetValue(null) as string ?? value.ToString();
    }
  }
}
