/*
 * Defines two small value types: a renderer selection key ordered first by group and then by
 * class, and a pair holding a time and a duration.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  [ComVisible(true)]
  [StructLayout(LayoutKind.Sequential)]
  public struct FeatureRendererSelectedItem : System.IComparable<FeatureRendererSelectedItem>
  {
    public int GroupIndex;
    public int ClassIndex;

    /// <summary>
    /// For example, (1,5) sorts before (2,0) because the groups differ, and (1,2) sorts before
    /// (1,3) because the groups tie and the classes decide.
    /// </summary>
    public int CompareTo(FeatureRendererSelectedItem other)
    {
      if (this.GroupIndex.CompareTo(other.GroupIndex) != 0)
        return this.GroupIndex.CompareTo(other.GroupIndex);
      return this.ClassIndex.CompareTo(other.ClassIndex);
    }
  }

  internal struct indexUpdateInfo
  {
    public double time;
    public long duration;
    public indexUpdateInfo(double t, long d) { time = t; duration = d; }
  }
}
