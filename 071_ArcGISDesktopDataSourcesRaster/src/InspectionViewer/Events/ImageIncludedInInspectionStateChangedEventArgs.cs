/*
 * This payload holds one image reference. The private setter means the image is fixed when the
 * object is built and cannot change afterward.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.Framework;


namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    internal sealed class ImageIncludedInInspectionStateChangedEventArgs : EventArgs
    {
        internal IImageSourceInfo Image { get; private set; }

        internal ImageIncludedInInspectionStateChangedEventArgs(IImageSourceInfo image)
        {
            Image = image;
        }
    }
}
