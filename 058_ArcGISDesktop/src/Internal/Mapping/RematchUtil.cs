using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static class RematchUtil
  {
    /// <summary>
    /// convert a pointer to a geometry wrapper and optionally increment the reference
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="addRef"></param>
    /// <returns></returns>
    public static Geometry ToGeometry(this IntPtr handle, bool addRef = false)
    {
      // A zero handle gives null without any native call.
      if (handle == IntPtr.Zero) return null;

      Geometry geometry = Interop.CreateGeometryWrapperOnHandle(handle, false);
      // Adds a reference only when asked and when a wrapper was created.
      if (addRef && (geometry != null)) Interop.IncrementReference(handle);

      return geometry;
    }
  }
}
