/*
 * Extension helpers that read a typed value from a JObject member, matched case-insensitively, or
 * from a JToken. Conversion errors become a false result with default(T).
 */
using System;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal static class JsonUtils
  {
    public static bool TryGetMemberValue<T>(this JObject xObj, string name, out T v)
    {
      JToken token;
      bool ret = xObj.TryGetValue(name, StringComparison.OrdinalIgnoreCase, out token);
      try
      {
        v = token.Value<T>();
      }
      catch
      {
        v = default(T);
        return false;
      }

      // A null result, such as a JSON null read as a reference type, also counts as failure.
      return ret && v != null;
    }

    public static bool TryGetValue<T>(this JToken xObj, out T v)
    {
      try
      {
        v = xObj.Value<T>();
      }
      catch
      {
        v = default(T);
      }

      return v != null;
    }
  }
}
