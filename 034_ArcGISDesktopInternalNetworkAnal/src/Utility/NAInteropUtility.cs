using System;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Wraps the raw feature class and table pointers that the native service hands back; a zero
  /// pointer (a class the solver does not have) gives null.
  /// </summary>
  internal static class NAInteropUtility
  {
    internal static FeatureClass ToFeatureClass(IntPtr handle)
      => handle == IntPtr.Zero ? null : GeodatabaseUtil.CreateTableWrapper(handle, true, null) as FeatureClass;

    internal static Table ToTable(IntPtr handle)
      => handle == IntPtr.Zero ? null : GeodatabaseUtil.CreateTableWrapper(handle, false, null);
  }
}
