using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.Win32;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class DroneImageCollectionViewModel
  {
    /// <summary>How many images' tags are read before they are added to the collection.</summary>
    private const int CrawlBatchSize = 50;

    /// <summary>The folder being crawled and the page that crawls it.</summary>
    private sealed class CrawlSource
    {
      internal DroneImageCollectionViewModel viewModel;
      internal string path;
    }

    /// <summary>One crawl's counts, its new cameras and the images already in the collection.</summary>
    private sealed partial class CrawlState
    {
      internal CrawlSource source;
      internal HashSet<string> existingImages;
      internal List<dynamic> cameras = new List<dynamic>();
      internal List<string> invalidImages = new List<string>();
      internal int nNewImages;
      internal int nExistingImages;
      internal int nInvalidGPSInfoImages;
    }

    /// <summary>Asks for the folder of the images; null when the user cancels.</summary>
    private string OnBrowseImageCollection()
    {
      var dialog = new OpenFolderDialog { Title = OrthoMappingResources.AddImageCollectionBrowserTitle };
      return dialog.ShowDialog() == true ? dialog.FolderName : null;
    }

    /// <summary>
    /// Reads the tags of the folder's images (and its subfolders' when asked) in batches, adds the
    /// images not yet in the collection and the cameras not yet known, then saves the image list.
    /// </summary>
    private async Task CrawlImagesAsync(string path, bool includeSubFolders = false)
    {
      if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
        return;

      Settings.IsCrawling = true;
      try
      {
        var crawl = new CrawlState { source = new CrawlSource { viewModel = this, path = path } };
        lock (_imageCollectionSyncLock)
        {
          crawl.existingImages = new HashSet<string>(_imageCollection.Select(i => (string)i.ImageFile), StringComparer.OrdinalIgnoreCase);
        }

        await Task.Run(() =>
        {
          var files = ExifUtils.EnumerateFiles(path, OrthoUtils.GetImageCollectionSearchPatterns(), includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
          foreach (var batch in files.Chunk(CrawlBatchSize))
          {
            crawl.ProcessBatch(batch.Select(file => ExifUtils.QueryExifTags(file) ?? new ExifTags { Name = Path.GetFileName(file), ImageFile = file }).ToList());
          }
        });

        foreach (var camera in crawl.cameras)
        {
          if (!_cameras.Any(c => c.ID == camera.ID))
            _cameras.Add(camera);
        }
        if (crawl.nNewImages > crawl.nInvalidGPSInfoImages)
          Settings.GPSFromEXIF = true;
        Settings.Status = $"Images: {crawl.nNewImages} ";

        if (crawl.nInvalidGPSInfoImages > 0)
          _parent?.ShowNotification(MessageType.Warning, OrthoMappingResources.InvalidGPSInfoTopLevelWarning);

        SaveImageCollectionInfoToFile();
      }
      finally
      {
        Settings.IsCrawling = false;
      }
    }

    /// <summary>The image's item in the collection; null when the image is there already.</summary>
    private dynamic CreateImageItemRecord(ExifTags tags, HashSet<string> existingImages, string folder)
    {
      if (!existingImages.Add(tags.ImageFile))
        return null;

      dynamic record = new ObservableDynamicObject();
      record.Name = tags.Name;
      record.ImageFile = tags.ImageFile;
      record.Folder = folder;
      record.CameraID = tags.CameraID;
      record.DateTaken = tags.DateTaken;
      record.IsValidGeoTags = tags.IsValidGeoTags;
      record.IsSelected = tags.IsValidGeoTags;
      record.Latitude = record.Y = tags.Latitude;
      record.Longitude = record.X = tags.Longitude;
      record.Altitude = tags.Altitude;
      return record;
    }

    /// <summary>Adds the image's camera to the cameras unless one of its ID is there already.</summary>
    private void CreateCameraRecord(ExifTags tags, List<dynamic> cameras, string folder)
    {
      string cameraID = tags.CameraID;
      if (cameras.Any(c => c.ID == cameraID))
        return;

      dynamic camera = new ObservableDynamicObject();
      camera.ID = camera.CameraID = cameraID;
      camera.Folder = folder;
      camera.Make = tags.CameraMaker;
      camera.Model = tags.CameraModel;
      camera.FocalLength = tags.FocalLength;
      camera.PixelSize = tags.PixelSize;
      camera.Columns = tags.ImageWidth;
      camera.Rows = tags.ImageHeight;
      cameras.Add(camera);
    }

    /// <summary>Drops the cameras that no image of the collection names and hands the rest to the wizard.</summary>
    private void UpdateCameras()
    {
      HashSet<string> usedIDs;
      lock (_imageCollectionSyncLock)
      {
        usedIDs = new HashSet<string>(_imageCollection.Select(i => (string)i.CameraID));
      }
      foreach (var camera in _cameras.Where(c => !usedIDs.Contains((string)c.ID)).ToList())
        _cameras.Remove(camera);

      var wksData = (_parent as OrthoWksProviderBase)?.OWCWizardData;
      if (wksData != null)
        wksData.Cameras = _cameras;
    }
  }
}
