/*
 * Plain holders: a property's name and source, and a pixel's red, green, blue and gray values.
 */
using System.Data.Common;


namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  public class RasterPropertyField
  {
    public string Name { get; set; }
    public string Source { get; set; }
  }

  public class PixelColor
  {
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public int Gray { get; set; }
    }
}
