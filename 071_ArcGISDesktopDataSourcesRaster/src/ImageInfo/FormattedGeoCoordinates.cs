/*
 * Holds a pixel's image position, formatted map coordinates and band values. Serialize flattens
 * them into one comma-separated line.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  class FormattedGeoCoordinates
  {
    public string Decimal { get; set; }
    public string DMS { get; set; }
    public string MGRS { get; set; }
    public string UTM { get; set; }
  }

  class ImageCoordinate
  {
    public double Row { get; set; }
    public double Column { get; set; }
    public double GSDX { get; set; }
    public double GSDY { get; set; }
  }


  class ImagePixelInformation
  {
    public double ImageGSD { get; set; }
    public ImageCoordinate ImageCoordinate { get; set; }

    public FormattedGeoCoordinates FormattedGeoCoordinates { get; set; }
    public SpectralBandValue[] BandValues { get; set; }
    /// <summary>
    /// ImageCoordinate, FormattedGeoCoordinates and BandValues must all be set before this is
    /// called.
    /// </summary>
    public string Serialize()
    {
      string serializedString = $"{ImageGSD},{ImageCoordinate.Column},{ImageCoordinate.Row},";
      serializedString += $"{FormattedGeoCoordinates.Decimal},{FormattedGeoCoordinates.DMS},{FormattedGeoCoordinates.MGRS},{FormattedGeoCoordinates.UTM},";
      // Band values are joined with "-" and a null value is written as 0: GSD 0.5, column 10, row
      // 20 and bands 12, null, 40 end in "0.5,10,20,…,12-0-40".
      for (var i = 0; i < BandValues.Length; i++)
      {
        if (i > 0)
          serializedString += "-";
        serializedString += $"{BandValues[i].Value.GetValueOrDefault()}";
      }

      return serializedString;
    }
  }
}
