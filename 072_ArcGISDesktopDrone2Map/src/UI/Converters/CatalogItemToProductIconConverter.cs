/*
 * Picks an icon for a CatalogDatasetItem in a WPF binding. Items with no project output type go by
 * their dataset kind alone. Project outputs go first through a fixed table, then through a product
 * icon lookup on an output built just for that call, and portal items last by their dataset kind.
 * Direct icons are fetched by key from the application resources, and anything unmatched,
 * including null, gets a pack URI string for a blank image.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.UI.Converters
{
  internal sealed class CatalogItemToProductIconConverter :
                                                           IValueConverter
  {
    #region IValueConverter Members

    /// <summary>
    /// A resource key missing from the dictionary, or one holding something other than an image,
    /// makes that lookup return null instead of an icon.
    /// </summary>
    public object Convert(
                          object value,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
    {
      if (value is CatalogDatasetItem catalogItem)
      {
        // Unknown marks an item that is not a project output, so only its dataset kind decides the
        // icon. A dataset kind not listed falls through to the blank image.
        if (catalogItem.D2MOutputItemType == D2MOutputItemType.Unknown)
        {
          switch (catalogItem.ItemType)
          {
            case CatalogDatasetItemType.FEATURE_CLASS:
              return Application.Current.Resources?["GeodatabaseFeatureClassPolygon32"] as ImageSource;

            case CatalogDatasetItemType.RASTER_DATASET:
              return Application.Current.Resources?["Imagery32"] as ImageSource;

            case CatalogDatasetItemType.LAS_DATASET:
              return Application.Current.Resources?["PointCloudReality32"] as ImageSource;

            case CatalogDatasetItemType.SCENE_LAYER_PACKAGE:
              return Application.Current.Resources?["3dMesh32"] as ImageSource;
          }
        }
        else
        {
          // Output types with a fixed icon return here; the four contour types share one icon and
          // so never reach the product lookup below.
          switch (catalogItem.D2MOutputItemType)
          {
            case D2MOutputItemType.FlightData:
              return Application.Current.Resources?["CameraPositionsLinkedCameras32"] as ImageSource;

            case D2MOutputItemType.Gcp:
              return Application.Current.Resources?["GCPTable32"] as ImageSource;

            case D2MOutputItemType.Measurements:
              return Application.Current.Resources?["Measure3DPoint32"] as ImageSource;

            case D2MOutputItemType.MapNotes:
              return Application.Current.Resources?["LayerAnnotation32"] as ImageSource;

            case D2MOutputItemType.InspectionFeatures:
              return Application.Current.Resources?["ImageInspection32"] as ImageSource;

            case D2MOutputItemType.DsmContours:
            case D2MOutputItemType.DtmContours:
            case D2MOutputItemType.ClippedDsmContours:
            case D2MOutputItemType.ClippedDtmContours:
              return Application.Current.Resources?["RasterFunctionContour32"] as ImageSource;
          }

          // Any other output type is mapped to a product type, and Unknown from that mapping means
          // there is no product to ask about.
          ProjectProductTypeEnum productType = CatalogDatasetUtils.Instance.D2MOutputItemTypeToProductType(catalogItem.D2MOutputItemType);
          if (productType != ProjectProductTypeEnum.Unknown)
          {
            // A new output of that product type is created through the workspace engine only to
            // pass to the icon lookup. It is tagged with the SURE engine, so each item reaching
            // this point is looked up as a SURE output. This runs on every conversion, so each
            // binding update creates a fresh output.
            ProjectOutput output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(productType);
            output.AddProperty("Engine", ProcessingEngineEnum.SURE);

            return OutputProductUtils.Instance.GetIconForProduct(output);
          }

          // Reached only when the product mapping gave Unknown; a portal item then goes by its
          // dataset kind, with image services and tile layers sharing one icon.
          if (catalogItem.D2MOutputItemType == D2MOutputItemType.PortalItem)
          {
            switch (catalogItem.ItemType)
            {
              case CatalogDatasetItemType.FEATURE_SERVICE:
                return Application.Current.Resources?["FeatureWeblayer32"] as ImageSource;

              case CatalogDatasetItemType.IMAGE_SERVICE:
                return Application.Current.Resources?["TiledImageryLayer32"] as ImageSource;

              case CatalogDatasetItemType.SCENE_SERVICE:
                return Application.Current.Resources?["SceneWebLayer32"] as ImageSource;

              case CatalogDatasetItemType.MAP_SERVICE:
                return Application.Current.Resources?["Map16"] as ImageSource;

              case CatalogDatasetItemType.VECTOR_TILE_SERVICE:
                return Application.Current.Resources?["PlatformVectorTile32"] as ImageSource;

              case CatalogDatasetItemType.WFS:
                return Application.Current.Resources?["ServiceWFSLayer32"] as ImageSource;

              case CatalogDatasetItemType.WMS:
                return Application.Current.Resources?["ServiceWMSLayer32"] as ImageSource;

              case CatalogDatasetItemType.WMTS:
                return Application.Current.Resources?["ServiceWMTSLayer32"] as ImageSource;

              case CatalogDatasetItemType.ELEVATION_LAYER:
                return Application.Current.Resources?["ElevationLayer32"] as ImageSource;

              case CatalogDatasetItemType.TILE_LAYER:
                return Application.Current.Resources?["TiledImageryLayer32"] as ImageSource;
            }
          }
        }
      }

      // Also reached by a dataset or portal kind not listed above, and by an output type that is
      // neither mapped to a product nor a portal item; the result is a URI string rather than an
      // ImageSource.
      return "pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Images/Blank16.png";
    }

    /// <summary>
    /// Returns the value as it came, or Binding.DoNothing for null so the source is left unchanged.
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
