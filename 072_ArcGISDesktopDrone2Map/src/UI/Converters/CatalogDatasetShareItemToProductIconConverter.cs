/*
 * Picks an icon for a share item in a WPF binding. Items are tested by concrete type in a fixed
 * order, and the first match returns an ImageSource looked up by key in the application's
 * resources. Project items defer to OutputProductUtils, except contours. Portal items go first by
 * their display text and then by their portal item type. Anything else, including null, gets a
 * pack URI string for a blank image.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.UI.Converters
{
  internal sealed class CatalogDatasetShareItemToProductIconConverter :
                                                                       IValueConverter
  {
    #region IValueConverter Members

    /// <summary>
    /// Every lookup reads Application.Current.Resources and casts with as ImageSource, so a key
    /// missing from the dictionary, or one holding something other than an image, yields null
    /// rather than an exception.
    /// </summary>
    public object Convert(
                          object value,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
    {
      if (value is IShareItem shareableItem)
      {
        // The first check that matches returns, so the order of these tests decides the icon for
        // an item that would pass more than one.
        if (shareableItem is CatalogableFlightDataItem)
          return Application.Current.Resources?["CameraPositionsLinkedCameras32"] as ImageSource;

        if (shareableItem is CatalogableMensurationItem)
          return Application.Current.Resources?["Measure3DPoint32"] as ImageSource;

        if (shareableItem is CatalogableInspectionFeaturesItem)
          return Application.Current.Resources?["ImageInspection32"] as ImageSource;

        if (shareableItem is CatalogableMapNotesFeaturesItem)
          return Application.Current.Resources?["LayerAnnotation32"] as ImageSource;

        if (shareableItem is CatalogableControlItem)
          return Application.Current.Resources?["GCPTable32"] as ImageSource;

        if (shareableItem is ICatalogableProjectItem projectItem)
        {
          // Both contour kinds get the fixed contour icon before the general product lookup is
          // asked, so this check has to stay ahead of the call below.
          if ((projectItem.Output is ContourOutput) || (projectItem.Output is ClippedContoursOutput))
            return Application.Current.Resources?["RasterFunctionContour32"] as ImageSource;

          return OutputProductUtils.Instance.GetIconForProduct(projectItem.Output);
        }

        if (shareableItem is CatalogablePortalItem portalItem)
        {
          // The display text is lowered before matching, so "Feature Layer" hits the "feature
          // layer" case; tiled imagery and tile layers share one icon.
          switch (portalItem.DisplayType.ToLower())
          {
            case "feature layer":
              return Application.Current.Resources?["FeatureWeblayer32"] as ImageSource;

            case "tiled imagery layer":
            case "tile layer":
              return Application.Current.Resources?["TiledImageryLayer32"] as ImageSource;

            case "scene layer":
              return Application.Current.Resources?["SceneWebLayer32"] as ImageSource;

            case "elevation layer":
              return Application.Current.Resources?["ElevationLayer32"] as ImageSource;

            // Text that matches none of the four cases falls back to the portal item type, and a
            // type not listed there gets the generic portal connection icon.
            default:
            {
              switch (portalItem.PortalItemType)
              {
                case PortalItemType.FeatureService:
                  return Application.Current.Resources?["FeatureWeblayer32"] as ImageSource;

                case PortalItemType.ImageService:
                  return Application.Current.Resources?["TiledImageryLayer32"] as ImageSource;

                case PortalItemType.SceneService:
                  return Application.Current.Resources?["SceneWebLayer32"] as ImageSource;

                case PortalItemType.MapService:
                case PortalItemType.VectorTileMap:
                  return Application.Current.Resources?["Map16"] as ImageSource;

                case PortalItemType.VectorTileService:
                  return Application.Current.Resources?["PlatformVectorTile32"] as ImageSource;

                case PortalItemType.WFS:
                  return Application.Current.Resources?["ServiceWFSLayer32"] as ImageSource;

                case PortalItemType.WMS:
                  return Application.Current.Resources?["ServiceWMSLayer32"] as ImageSource;

                case PortalItemType.WMTS:
                  return Application.Current.Resources?["ServiceWMTSLayer32"] as ImageSource;

                default:
                  return Application.Current.Resources?["PortalConnection32"] as ImageSource;
              }
            }
          }
        }
      }

      // Reached for null, for a value that is not an IShareItem, and for a share item of no listed
      // type; the result is a URI string, not an ImageSource.
      return "pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Images/Blank16.png";
    }

    /// <summary>
    /// Hands the value straight back, or Binding.DoNothing for null so the binding leaves its
    /// source as it is.
    /// </summary>
    public object ConvertBack(
                              object value,
                              Type targetType,
                              object parameter,
                              CultureInfo culture)
    {
      return value ?? Binding.DoNothing;
    }

    #endregion
  }
}
