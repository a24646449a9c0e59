namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX
{
    /// <summary>
    /// Plain stand-in for the image viewer behind an image view (the native viewer, which is not
    /// rebuilt): it has no members; IImageViewInternal names it as its view's viewer.
    /// </summary>
    internal class ImageViewer
    {
    }
}
