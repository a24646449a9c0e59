using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using MetadataExtractor;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ImageMetadataViewer
{
  /// <summary>
  /// The images of a configuration grouped by camera (in the order the cameras are met), the selected image, its
  /// metadata read from the file, and the viewer's callbacks.
  /// </summary>
  internal abstract class ImageMetadataConfigurationBase : IImageMetadataConfiguration
  {
    private readonly List<string> _cameraIDs = new List<string>();
    private readonly Dictionary<string, List<ImageConfigurationInfo>> _imagesByCamera = new Dictionary<string, List<ImageConfigurationInfo>>();

    protected ImageMetadataConfigurationBase(string name)
    {
      Name = name;
    }

    public string Name { get; set; }

    public string SelectedImagePath { get; set; }

    public int NumberOfCameras => _cameraIDs.Count;

    public Action RefreshCallback { get; set; }

    public Action<string> GoToCameraCallback { get; set; }

    public Action<string> GoToImageCallback { get; set; }

    protected void AddImageInfo(ImageConfigurationInfo info)
    {
      string cameraID = info.CameraID ?? string.Empty;
      if (!_imagesByCamera.TryGetValue(cameraID, out var images))
      {
        images = new List<ImageConfigurationInfo>();
        _imagesByCamera[cameraID] = images;
        _cameraIDs.Add(cameraID);
      }
      images.Add(info);
    }

    /// <summary>Removes the image with the key; a camera left without images goes too.</summary>
    protected void RemoveImageInfo(string key)
    {
      foreach (var cameraID in _cameraIDs.ToList())
      {
        var images = _imagesByCamera[cameraID];
        images.RemoveAll(i => i.Key == key);
        if (images.Count == 0)
        {
          _imagesByCamera.Remove(cameraID);
          _cameraIDs.Remove(cameraID);
        }
      }
    }

    public List<ImageConfigurationInfo> GetImageInformation(int cameraIndex)
    {
      if (cameraIndex < 0 || cameraIndex >= _cameraIDs.Count)
        return new List<ImageConfigurationInfo>();
      return _imagesByCamera[_cameraIDs[cameraIndex]].ToList();
    }

    public int? FindCameraIndex(string cameraId)
    {
      int index = _cameraIDs.IndexOf(cameraId ?? string.Empty);
      return index < 0 ? null : index;
    }

    public int? FindCameraIndexForImage(string imageKey)
    {
      for (int i = 0; i < _cameraIDs.Count; i++)
      {
        if (_imagesByCamera[_cameraIDs[i]].Any(image => image.Key == imageKey))
          return i;
      }
      return null;
    }

    /// <summary>The metadata directories of the image with the key (or of the file at that path), each with its tags.</summary>
    public Dictionary<string, ReadOnlyCollection<object>> LoadMetadata(string key)
    {
      string path = _imagesByCamera.Values.SelectMany(images => images).FirstOrDefault(image => image.Key == key)?.Path ?? key;
      var metadata = new Dictionary<string, ReadOnlyCollection<object>>();
      if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
        return metadata;

      foreach (var directories in ImageMetadataReader.ReadMetadata(path).GroupBy(d => d.Name))
        metadata[directories.Key] = directories.SelectMany(d => d.Tags).Cast<object>().ToList().AsReadOnly();
      return metadata;
    }

    public BitmapImage LoadPreviewImage(string path, int width)
    {
      var image = new BitmapImage();
      image.BeginInit();
      image.CacheOption = BitmapCacheOption.OnLoad;
      image.DecodePixelWidth = width;
      image.UriSource = new Uri(path, UriKind.Absolute);
      image.EndInit();
      return image;
    }

    /// <summary>Fills the viewer's directories with the selected image's metadata.</summary>
    public void Initialize(List<MetadataDirectory> metadataDirectories)
    {
      metadataDirectories.Clear();
      foreach (var directory in LoadMetadata(SelectedImagePath))
        metadataDirectories.Add(new MetadataDirectory(directory.Key, directory.Value));
    }

    public void Refresh()
    {
      RefreshCallback?.Invoke();
    }

    public void ClearImageInfo()
    {
      _cameraIDs.Clear();
      _imagesByCamera.Clear();
    }

    /// <summary>Keeps in each directory the tags whose text holds the search text (all of them for an empty text).</summary>
    public void Search(List<MetadataDirectory> metadata, string text)
    {
      foreach (var directory in metadata)
      {
        directory.FoundTags = string.IsNullOrEmpty(text)
          ? directory.Tags
          : directory.Tags.Where(tag => tag?.ToString()?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList().AsReadOnly();
      }
    }

    public void GoToSelectedImage()
    {
      if (!string.IsNullOrEmpty(SelectedImagePath))
        GoToImageCallback?.Invoke(SelectedImagePath);
    }
  }
}
