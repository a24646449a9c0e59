/*
 * Picks an icon for a share item in a WPF binding. Concrete share item types are tested in a fixed
 * order, and the first match returns an image looked up by key in the application resources.
 * Output products defer to OutputProductUtils, except contours. Null and any other value get a
 * pack URI string for a blank image.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.UI.Converters
{
  internal sealed class ShareItemToProductIconConverter :
                                                         IValueConverter
  {
    #region IValueConverter Members

    public object Convert(
                          object value,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
    {
      if (value is IShareItem shareableItem)
      {
        // The first match returns, so the order of these checks decides the icon for an item that
        // would pass more than one.
        if (shareableItem is InspectionDataShareItem)
          return Application.Current.Resources?["ImageInspection32"] as ImageSource;

        if (shareableItem is ClipAreaShareItem)
          return Application.Current.Resources?["EditingEditShape32"] as ImageSource;

        if (shareableItem is ControlShareItem)
          return Application.Current.Resources?["GCPTable32"] as ImageSource;

        if (shareableItem is FlightDataShareItem)
          return Application.Current.Resources?["CameraPositionsLinkedCameras32"] as ImageSource;

        if (shareableItem is MapNotesShareItem)
          return Application.Current.Resources?["LayerAnnotation32"] as ImageSource;

        if (shareableItem is MensurationShareItem)
          return Application.Current.Resources?["Measure3DPoint32"] as ImageSource;

        if (shareableItem is WebMapShareItem)
          return Application.Current.Resources?["Map32"] as ImageSource;

        if (shareableItem is OutputProductShareItem outputProductShareItem)
        {
          // Contour and clipped contour outputs get the fixed contour icon before the general
          // product lookup is asked.
          if ((outputProductShareItem.Output is ContourOutput) || (outputProductShareItem.Output is ClippedContoursOutput))
            return Application.Current.Resources?["RasterFunctionContour32"] as ImageSource;

          return OutputProductUtils.Instance.GetIconForProduct(outputProductShareItem.Output);
        }
      }

      return "pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Images/Blank16.png";
    }

    /// <summary>
    /// Returns the value as given, or Binding.DoNothing for null, so the binding leaves its source
    /// unchanged.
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
