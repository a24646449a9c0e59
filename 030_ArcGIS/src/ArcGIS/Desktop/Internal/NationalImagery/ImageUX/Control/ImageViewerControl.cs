using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.Control
{
    /// <summary>
    /// Plain stand-in for the image viewer (the native renderer that draws the image view, which is
    /// not rebuilt): a blank control; Initialize makes no viewer.
    /// </summary>
    internal class ImageViewerControl : UserControl
    {
        internal void Initialize()
        {
        }
    }
}
