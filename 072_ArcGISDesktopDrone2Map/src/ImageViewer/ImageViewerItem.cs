/*
 * View-model for one entry in the image viewer. It holds a thumbnail, its path, the file name,
 * whether annotations exist, and whether more images lie to either side. Each setter goes through
 * SetProperty, which stores the value and raises a property-change notification for bindings.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.ImageViewer
{
  internal class ImageViewerItem : ViewModelBase
  {
    #region Public Properties

    public System.Windows.Controls.Image ThumbnailImage
    {
      get { return _thumbnailImage; }
      set
      {
        SetProperty(ref _thumbnailImage, value, () => ThumbnailImage);
      }
    }

    public string ThumbnailPath
    {
      get { return _thumbnailPath; }
      set
      {
        SetProperty(ref _thumbnailPath, value, () => ThumbnailPath);
      }
    }

    public string FileName
    {
      get { return _fileName; }
      set
      {
        SetProperty(ref _fileName, value, () => FileName);
      }
    }

    /// <summary>
    /// Computed from _fileName on every read, so it has no backing field. For "DJI_0001.JPG" it
    /// returns "DJI_0001".
    /// </summary>
    public string FileNameNoExt => System.IO.Path.GetFileNameWithoutExtension(_fileName);

    public bool HasAnnotation
    {
      get { return _hasAnnotation; }
      set
      {
        SetProperty(ref _hasAnnotation, value, () => HasAnnotation);
      }
    }

    public bool MoreImagesToLeft
    {
      get { return _moreImagesToLeft; }
      set
      {
        SetProperty(ref _moreImagesToLeft, value, () => MoreImagesToLeft);
      }
    }

    public bool MoreImagesToRight
    {
      get { return _moreImagesToRight; }
      set
      {
        SetProperty(ref _moreImagesToRight, value, () => MoreImagesToRight);
      }
    }

    #endregion Public Properties

    #region Private Members

    private System.Windows.Controls.Image _thumbnailImage;
    private string _thumbnailPath;
    private string _fileName;
    private bool _hasAnnotation;
    private bool _moreImagesToLeft;
    private bool _moreImagesToRight;

    #endregion Private Members
  }
}
