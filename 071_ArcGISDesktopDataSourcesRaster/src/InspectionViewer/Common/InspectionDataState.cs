using System;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Image;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common
{
    /// <summary>
    /// Provides read-only access to the properties of an image
    /// </summary>
    internal interface IImageSourceInfo : IThumbnailSource
    {
        /// <summary>
        /// The id of the image in the image source
        /// </summary>
        long ImageSourceId { get; }

        /// <summary>
        /// The camera model used for capturing the image
        /// </summary>
        string CameraModel { get; }

        /// <summary>
        /// The image height
        /// </summary>
        int Height { get; }

        /// <summary>
        /// The image width
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Image physical width and height
        /// </summary>
        string ImageSize { get; }

        /// <summary>
        /// The creation date of the image
        /// </summary>
        DateTime DateTaken { get; }
    }

    /// <summary>
    /// Display stretch used when an image is shown in the viewer.
    /// </summary>
    internal enum ImageViewerMappingEffect
    {
        DRA,
        DEFAULT
    }
}
