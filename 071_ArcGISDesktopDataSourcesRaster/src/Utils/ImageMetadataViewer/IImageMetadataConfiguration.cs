/*
 * Declares an image metadata viewer configuration. It is initialized from metadata directories and
 * maps camera IDs and image keys to camera indices. It lists per-camera image info, loads metadata
 * by key and preview bitmaps at a given width, and searches by text. Navigation and refresh are
 * reported through settable callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ImageMetadataViewer
{
    internal interface IImageMetadataConfiguration
    {
        string Name { get; set; }
        string SelectedImagePath { get; set; }

        List<ImageConfigurationInfo> GetImageInformation(int cameraIndex);
        int? FindCameraIndex(string cameraId);
        int? FindCameraIndexForImage(string imageKey);
        Dictionary<string, ReadOnlyCollection<object>> LoadMetadata(string key);
        BitmapImage LoadPreviewImage(string path, int width);
        void Initialize(List<MetadataDirectory> metadataDirectories);
        void Refresh();
        void ClearImageInfo();
        void Search(List<MetadataDirectory> metadata, string text);

        int NumberOfCameras { get; }
        Action RefreshCallback { get; set; }
        Action<string> GoToCameraCallback { get; set; }
        Action<string> GoToImageCallback { get; set; }

        void GoToSelectedImage();
    }
}
