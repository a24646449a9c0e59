/*
 * Extends the thumbnail source contract with an inspection image's identifier, camera, dimension
 * and capture-time details, all read-only.
 */
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Image
{
  internal interface IInspectionImageSource : IThumbnailSource
  {
    long InspectionImageId { get; }

    string CameraModel { get; }

    int Height { get; }

    int Width { get; }

    string ImageSize { get; }

    DateTime DateTaken { get; }
  }
}
