/*
 * Base class for one entry in the device location details view. It keeps the content provider
 * given at construction, exposes display name, automation id and image for the view, and declares
 * no-op lifecycle and snapshot hooks that subclasses override.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  public class LocationDetailsItem : ViewModelBase
  {
    public LocationDetailsItem(DeviceLocationContentProvider contentProvider)
    {
      _contentProvider = contentProvider;
    }
    /// <summary>
    /// These default hooks do nothing, so a subclass that ignores snapshots or has no timer or
    /// state to manage can leave them out.
    /// </summary>
    internal virtual void OnDeviceLocationFieldChange(ArcGIS.Desktop.Core.DeviceLocation.NMEASnapshot snapshot) { }
    internal virtual void ResetData() { }
    internal virtual void Initialize() { }
    internal virtual void Uninitialize() { }

    public string AutomationID { get; set; }
    public string DisplayNameOrTooltip { get; set; }

    private ImageSource _displayImage;
    public ImageSource DisplayImage
    {
      get { return _displayImage; }
      set=> SetProperty(ref _displayImage, value, ()=>DisplayImage);
    }

    private DeviceLocationContentProvider _contentProvider;
    public DeviceLocationContentProvider ContentProvider
    {
      get
      {
        return _contentProvider;
      }
    }
  }
}
