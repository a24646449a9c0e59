using System.Windows.Media;
using System;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// Provides the attribute name and value, as well as the localized description of the AddIn.xml file.
  /// </summary>
  public class AddInInfo : PropertyChangedBase
  {
    /// <summary>
    /// Cannot be constructed outside this assembly, but the public setters still let consumers
    /// change values.
    /// </summary>
    internal AddInInfo()
    {
    }

    /// <summary>
    /// Gets the name of the add-in.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets the description of the add-in.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Gets the path and filename relative to the location of the add-in manifest file (AddIn.xml)
    /// </summary>
    public string ImagePath { get; set; }

    /// <summary>
    /// Gets the author of the add-in.
    /// </summary>
    public string Author { get; set; }

    /// <summary>
    /// Gets the company of the add-in.
    /// </summary>
    public string Company { get; set; }

    /// <summary>
    /// Gets the date of the add-in.
    /// </summary>
    public string Date
    {
      get; set;
    }

    /// <summary>
    /// Gets the version of the add-in.
    /// </summary>
    public string Version { get; set; }

    /// <summary>
    /// Gets the full path where the add-in manifest file (AddIn.xml) resides
    /// </summary>
    public string FullPath { get; set; }

    /// <summary>
    /// Gets the DigitalSignature of the add-in, if any.
    /// </summary>
    public string DigitalSignature { get; set; }

    /// <summary>
    /// Gets whether or not the add-ina is compatible with the version of ArcGIS Pro
    /// </summary>
    public bool IsCompatible { get; set; }
    /// <summary>
    /// Gets whether the addin was to be deleted
    /// </summary>
    public bool IsDeleted
    {
      // IsDeleted and ErrorMsg raise PropertyChanged through SetProperty. The other properties are
      // plain auto-properties and raise nothing.
      get { return _isDeleted; }
      set { SetProperty(ref _isDeleted, value, "IsDeleted"); }
    }

    /// <summary>
    /// The ArcGIS production version that this addin is targeting
    /// </summary>
    public string TargetVersion { get; set; }

    /// <summary>
    /// If incompatible, the error message
    /// </summary>
    public string ErrorMsg
    {
      get
      {
        return _errMsg;
      }
      set { SetProperty(ref _errMsg, value, "ErrorMsg"); }
    }

    /// <summary>
    /// Gets the id of the add-in.
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// The Image to use for the add-in in the gallery
    /// </summary>
    public ImageSource Image
    {
      get
      {
        // Loaded on first read and cached. A null result is not cached, so a missing image is
        // retried on every read. Once an image is cached, changing FullPath or ImagePath does not
        // reload it.
        if (_imageSource == null)
        {
          _imageSource = BitmapUtil.ReadPictureFile(FullPath, ImagePath);
        }
        return _imageSource;
      }
      // Raises no change notification. Setting null makes the next read load from the file again.
      set { _imageSource = value; }
    }

    private bool _isDeleted = false;
    private ImageSource _imageSource = null;
    private string _errMsg;
  }
}
