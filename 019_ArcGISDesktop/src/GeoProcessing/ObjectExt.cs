using System;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal static class ObjectExt
  {
    /// <summary>What the function makes of the object; the default value where the object is null.</summary>
    internal static TResult With<T, TResult>(this T obj, Func<T, TResult> func, TResult defval = default) where T : class
    {
      return obj == null ? defval : func(obj);
    }
  }
}
