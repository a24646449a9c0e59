using System;
using System.Collections.Generic;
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
        };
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
  }
}
