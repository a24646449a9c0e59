/*
 * Chooses a 16-pixel schema or network image for an LrsEntityModel by inspecting its base object,
 * then loads it with ImageResourceUtilities.FindResourceImage. Non-model values give null, and
 * converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  class NetworkTypeToImageConverter : IValueConverter
  {
    public NetworkTypeToImageConverter()
    {			
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string resource;
      LrsEntityModel e = value as LrsEntityModel;
      if (e == null)
      {
        return null;
      }

      // Both casts are tried up front. A Network base object decides by its network type.
      // Otherwise an AddressClass gets the addressing-schema image, and anything else, including a
      // null base object, gets the generic LRS schema image.
      Network network = e.BaseObject as Network;
      AddressClass addressClass = e.BaseObject as AddressClass;

      if (network == null)
      {
        if (addressClass != null )
          resource = "AddressingSchema16";
        else
          resource = "LRSSchema16";        
      }
      else
      {        
        switch (network.Type)
        {
          case NetworkType.NonLineNetwork:
            resource = "LRSNonLineNetwork16";
            break;
          case NetworkType.LineNetwork:
            resource = "LRSLineNetwork16";
            break;
          case NetworkType.DerivedNetwork:
            resource = "LRSDerivedNetwork16";
            break;
          // Network types other than the three listed fall back to the schema image.
          default:
            resource = "LRSSchema16";
            break;
        }        
      }
      return ImageResourceUtilities.FindResourceImage(resource);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
