/*
 * Dictionary lookup that returns the caller's default, or default(TValue), when the key is absent.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  public static class HtmlAgilityPackUtil
  {
    public static TValue GetDictionaryValueOrDefault<TKey, TValue>(
      Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default)
      where TKey : class
    {
      if (!dict.TryGetValue(key, out TValue ret))
        return defaultValue;
      return ret;
    }
  }
}
