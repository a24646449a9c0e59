/*
 * Struct of map series export options: an int resolution and three bools without MarshalAs.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct AdvancedMapSeriesParams
  {
    public int resolution;

    public bool clipToGraphicsExtent;

    public bool embedFonts;

    public bool fullRasterization;
  }
}
