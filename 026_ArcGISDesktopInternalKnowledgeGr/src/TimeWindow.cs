/*
 * COM-visible time bounds where each has-flag says whether its time is given, the flags marshalled
 * as VARIANT_BOOL.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [ComVisible(true)]
  public struct TimeWindow
  {
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool hasMinTime;

    public double minTime;

    [MarshalAs(UnmanagedType.VariantBool)]
    public bool hasMaxTime;

    public double maxTime;
  }
}
