/*
 * Wraps an AddDataServiceType for display. The constructor maps the type to a localized label,
 * which ToString returns. Equality and hashing both use only ServiceType, so two instances with
 * the same type compare equal and hash alike whatever their label.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class AddDataServiceTypeViewModel : ViewModelBase, IEquatable<AddDataServiceTypeViewModel>
  {
    private readonly string _displayText;

    /// <summary>
    /// Set once in the constructor; the None initializer is always overwritten there by the
    /// argument.
    /// </summary>
    public AddDataServiceType ServiceType { get; } = AddDataServiceType.None;

    public AddDataServiceTypeViewModel(AddDataServiceType serviceType)
    {
      ServiceType = serviceType;

      switch (serviceType)
      {
        // Both ArcGIS service kinds share one label, so they read the same in a list even though
        // they do not compare equal.
        case AddDataServiceType.ArcGISServiceSupportsCustomParameters:
        case AddDataServiceType.ArcGISServiceNoCustomParameters:
          _displayText = ServiceLayerRes.ArcGISWebService;
          break;
        case AddDataServiceType.VectorTile:
          _displayText = ServiceLayerRes.VectorTileService;
          break;
        case AddDataServiceType.KML:
          _displayText = ServiceLayerRes.KMLService;
          break;
        case AddDataServiceType.WMS:
          _displayText = ServiceLayerRes.WMSService;
          break;
        case AddDataServiceType.Tiles3D:
          _displayText = ServiceLayerRes.Tiles3DService;
          break;
        // Any other type, including None, falls back to a label taken from another resource set.
        default:
          _displayText = MapSceneDefaultsRes.ScenePlaneClippingModes_Automatic;
          break;
      }
    }

    #region IEquatable<AddDataServiceTypeViewModel> Members

    public bool Equals(AddDataServiceTypeViewModel other)
    {
      return InternalEquals(other);
    }

    #endregion

    #region Overridden object methods

    public override bool Equals(object obj)
    {
      return InternalEquals(obj as AddDataServiceTypeViewModel);
    }

    public override int GetHashCode()
    {
      return ServiceType.GetHashCode();
    }

    public override string ToString()
    {
      return _displayText;
    }

    #endregion

    #region private methods

    private bool InternalEquals(AddDataServiceTypeViewModel other)
    {
      // Null is never equal, so Equals(object) also returns false for objects of any other type,
      // because the as cast yields null.
      if (other is null)
        return false;

      if (ServiceType != other.ServiceType)
        return false;

      return true;
    }
    #endregion
  }
}
