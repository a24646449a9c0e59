/*
 * A bindable list item that holds a coordinate system's display name, its name, its WKT text and
 * its WKID, and picks an icon from application resources by the kind of item it stands for. Each
 * property setter goes through SetProperty, so bound views are notified of edits.
 */
using System.Windows.Media;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
    internal class CoordSysItem : PropertyChangedBase
  {
    /// <summary>
    /// All text arguments default to empty strings and the WKID to -1, matching the field defaults.
    /// The item type has no property, so this constructor is the only place it is set.
    /// </summary>
    public CoordSysItem(CSItemType itemType, string dispName = "", string csName = "", string wkt = "", int wkid = -1)
    {
      _itemType = itemType;
      _displayName = dispName;
      _coordSysName = csName;
      _wkt = wkt;
      _wkid = wkid;
    }
    /// <summary>
    /// This initializer is always overwritten, because the constructor body runs after field
    /// initializers.
    /// </summary>
    CSItemType _itemType = CSItemType.Projection;

    public string DisplayName
    {
      get { return _displayName; }
      set { SetProperty(ref _displayName, value, () => DisplayName); }
    }

    public string CoordSysName
    {
      get { return _coordSysName; }
      set { SetProperty(ref _coordSysName, value, () => CoordSysName); }
    }

    public string WKT
    {
      get { return _wkt; }
      set { SetProperty(ref _wkt, value, () => WKT); }
    }

    public int WKID
    {
      get { return _wkid; }
      set { SetProperty(ref _wkid, value, () => WKID); }
    }

    /// <summary>
    /// Map and Layer items get their own resource icons, and every other item type falls to the
    /// coordinate system icon. The resource is looked up on each get, and the `as` cast yields null
    /// if the key holds no ImageSource.
    /// </summary>
    public ImageSource IconSource
    {
      get
      {
        switch (_itemType)
        {
          case CSItemType.Map: return (System.Windows.Application.Current.Resources["Map16"] as ImageSource);
          case CSItemType.Layer: return (System.Windows.Application.Current.Resources["LayerGeneric16"] as ImageSource);
          default: return (System.Windows.Application.Current.Resources["CoordinateSystem16"] as ImageSource);
        }
      }
    }

    private string _displayName = "";
    private string _coordSysName = "";
    private string _wkt = "";
    private int _wkid = -1;
  }
}
