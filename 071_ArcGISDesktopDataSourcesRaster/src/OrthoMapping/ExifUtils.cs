using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>What an image's EXIF tags tell of its camera and size.</summary>
  internal class ExifTags
  {
    public string CameraMaker { get; set; }

    public string CameraModel { get; set; }

    /// <summary>The lens focal length in millimetres, NaN when the image gives none.</summary>
    public double FocalLength { get; set; } = double.NaN;

    public int ImageWidth { get; set; }

    public int ImageHeight { get; set; }

    /// <summary>The image's file name.</summary>
    public string Name { get; set; }

    /// <summary>The image's full path.</summary>
    public string ImageFile { get; set; }

    /// <summary>False when the file could not be read as an image with EXIF tags.</summary>
    public bool IsValidImage { get; set; }

    /// <summary>True when the image gives its latitude, longitude and altitude.</summary>
    public bool IsValidGeoTags { get; set; }

    public bool HasLatRef { get; set; }

    public bool HasLonRef { get; set; }

    public bool HasAltRef { get; set; }

    /// <summary>Signed decimal degrees (south and west negative).</summary>
    public double Latitude { get; set; } = double.NaN;

    public double Longitude { get; set; } = double.NaN;

    /// <summary>Metres; below sea level negative.</summary>
    public double Altitude { get; set; } = double.NaN;

    public DateTime DateTaken { get; set; }

    /// <summary>The camera the image was taken with: its make and model.</summary>
    public string CameraID => string.Join(" ", new[] { CameraMaker, CameraModel }.Where(s => !string.IsNullOrEmpty(s)));

    /// <summary>The sensor's pixel size in millimetres from the focal plane resolution, NaN when the image gives none.</summary>
    public double PixelSize { get; set; } = double.NaN;
  }

  /// <summary>Reads images' EXIF tags and finds images in folders.</summary>
  internal static class ExifUtils
  {
    /// <summary>The files of the folder that match any of the patterns (case ignored), each file once.</summary>
    public static IEnumerable<string> EnumerateFiles(string path, IEnumerable<string> searchPatterns, SearchOption searchOption)
    {
      var options = new EnumerationOptions
      {
        MatchCasing = MatchCasing.CaseInsensitive,
        RecurseSubdirectories = searchOption == SearchOption.AllDirectories,
      };
      return searchPatterns.SelectMany(pattern => System.IO.Directory.EnumerateFiles(path, pattern, options)).Distinct(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>The image's EXIF camera and size tags; null when the file can't be read or has no EXIF.</summary>
    public static ExifTags QueryExifTags(string path)
    {
      try
      {
        var directories = ImageMetadataReader.ReadMetadata(path);
        var ifd0 = directories.OfType<ExifIfd0Directory>().FirstOrDefault();
        var subIfd = directories.OfType<ExifSubIfdDirectory>().FirstOrDefault();
        if (ifd0 == null && subIfd == null)
          return null;

        var tags = new ExifTags
        {
          CameraMaker = ifd0?.GetDescription(ExifDirectoryBase.TagMake)?.Trim(),
          CameraModel = ifd0?.GetDescription(ExifDirectoryBase.TagModel)?.Trim(),
          Name = Path.GetFileName(path),
          ImageFile = path,
          IsValidImage = true,
        };
        ReadImageAndGPSTags(tags, subIfd, directories.OfType<GpsDirectory>().FirstOrDefault());
        if (subIfd != null && subIfd.TryGetRational(ExifDirectoryBase.TagFocalLength, out var focalLength))
          tags.FocalLength = focalLength.ToDouble();
        if (subIfd != null && subIfd.TryGetInt32(ExifDirectoryBase.TagExifImageWidth, out var width) && subIfd.TryGetInt32(ExifDirectoryBase.TagExifImageHeight, out var height))
        {
          tags.ImageWidth = width;
          tags.ImageHeight = height;
        }
        else if (ifd0 != null && ifd0.TryGetInt32(ExifDirectoryBase.TagImageWidth, out width) && ifd0.TryGetInt32(ExifDirectoryBase.TagImageHeight, out height))
        {
          tags.ImageWidth = width;
          tags.ImageHeight = height;
        }
        return tags;
      }
      catch (Exception ex) when (ex is ImageProcessingException || ex is IOException || ex is MetadataException || ex is UnauthorizedAccessException)
      {
        return null;
      }
    }

    /// <summary>Degrees, minutes and seconds with the hemisphere, as 34° 30' 0.00" N; empty for NaN.</summary>
    public static string ConvertToDMSString(double value, bool isLatitude)
    {
      if (double.IsNaN(value))
        return string.Empty;
      string hemisphere = isLatitude ? (value < 0 ? "S" : "N") : (value < 0 ? "W" : "E");
      double abs = Math.Abs(value);
      int degrees = (int)abs;
      double minutes = (abs - degrees) * 60;
      return string.Format(CultureInfo.InvariantCulture, "{0}° {1}' {2:0.00}\" {3}", degrees, (int)minutes, (minutes - (int)minutes) * 60, hemisphere);
    }

    /// <summary>Fills the tags' capture date, pixel size and GPS position.</summary>
    private static void ReadImageAndGPSTags(ExifTags tags, ExifSubIfdDirectory subIfd, GpsDirectory gps)
    {
      if (subIfd != null && subIfd.TryGetDateTime(ExifDirectoryBase.TagDateTimeOriginal, out var dateTaken))
        tags.DateTaken = dateTaken;
      if (subIfd != null && subIfd.TryGetRational(ExifDirectoryBase.TagFocalPlaneXResolution, out var planeRes) && planeRes.ToDouble() > 0)
      {
        // Resolution unit 3 is centimetres; 2 (the default) is inches.
        double unitMM = subIfd.TryGetInt32(ExifDirectoryBase.TagFocalPlaneResolutionUnit, out var unit) && unit == 3 ? 10.0 : 25.4;
        tags.PixelSize = unitMM / planeRes.ToDouble();
      }
      if (gps == null)
        return;

      tags.HasLatRef = gps.ContainsTag(GpsDirectory.TagLatitudeRef);
      tags.HasLonRef = gps.ContainsTag(GpsDirectory.TagLongitudeRef);
      tags.HasAltRef = gps.ContainsTag(GpsDirectory.TagAltitudeRef);
      var location = gps.GetGeoLocation();
      if (location != null)
      {
        tags.Latitude = location.Latitude;
        tags.Longitude = location.Longitude;
      }
      if (gps.TryGetRational(GpsDirectory.TagAltitude, out var altitude))
        tags.Altitude = gps.TryGetInt32(GpsDirectory.TagAltitudeRef, out var altRef) && altRef == 1 ? -altitude.ToDouble() : altitude.ToDouble();
      tags.IsValidGeoTags = location != null && !double.IsNaN(tags.Altitude);
    }
  }
}
