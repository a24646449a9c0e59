/*
 * Holds one map frame entry for display: the frame, its thumbnail, tooltip, caption and font
 * style. ToString returns the caption for text rendering.
 */
using System.Collections.Concurrent;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class MapFrameItem
  {
    private ImageSource _thumbnail;

    public MapFrame MapFrame { get; set; }
    public ImageSource Thumbnail
    {
      get
      {
        return _thumbnail;
      }
      set
      {
        // The getter returns the result of Util.GetConcurrentReadOnlyImage, not the image that was
        // assigned.
        _thumbnail = Util.GetConcurrentReadOnlyImage(value);
      }
    }
    public string Tooltip { get; set; }
    public string Caption { get; set; }
    public string FontStyle { get; set; }
    public override string ToString()
    {
      return Caption;
    }
  }
}
