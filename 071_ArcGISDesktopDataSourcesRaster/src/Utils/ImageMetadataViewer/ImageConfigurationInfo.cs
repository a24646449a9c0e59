using System;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ImageMetadataViewer
{
  /// <summary>
  /// An image as the image metadata viewer lists it: its key, its camera, its file, the file's size as text and its
  /// creation date.
  /// </summary>
  internal class ImageConfigurationInfo
  {
    public ImageConfigurationInfo(string key, string cameraID, string path, string size, DateTime creationDate)
    {
      Key = key;
      CameraID = cameraID;
      Path = path;
      Size = size;
      CreationDate = creationDate;
    }

    public string Key { get; }

    public string CameraID { get; }

    public string Path { get; }

    public string Size { get; }

    public DateTime CreationDate { get; }
  }
}
