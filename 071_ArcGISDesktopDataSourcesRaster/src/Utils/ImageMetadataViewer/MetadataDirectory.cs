using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ImageMetadataViewer
{
  /// <summary>
  /// A directory of an image's metadata (Exif, XMP, GPS, ...) with its tags, and the tags that the viewer's search
  /// text matches.
  /// </summary>
  internal class MetadataDirectory
  {
    public MetadataDirectory(string name, ReadOnlyCollection<object> tags)
    {
      Name = name;
      Tags = tags;
      FoundTags = tags;
    }

    public string Name { get; }

    public ReadOnlyCollection<object> Tags { get; }

    public ReadOnlyCollection<object> FoundTags { get; set; }
  }
}
