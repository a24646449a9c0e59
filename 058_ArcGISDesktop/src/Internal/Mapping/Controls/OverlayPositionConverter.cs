/*
 * Computes a Thickness that places a screen overlay graphic inside its view, using only the last
 * binding value as the graphic. Left and Top are the screen position of the graphic's bounding box
 * top-left corner. Right or Bottom go negative by the amount the box overflows the view. For
 * example, a view 600 device units high, a top of 550 and a box height of 100 give Bottom = 600 -
 * 650 = -50. All four sides are rounded, and ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  internal class OverlayPositionConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      ScreenOverlayGraphic overlayGraphic = values[values.Length - 1] as ScreenOverlayGraphic;
      // Returns a zero margin when the last value is missing or is not a ScreenOverlayGraphic.
      if (overlayGraphic == null)
        return new Thickness(0, 0, 0, 0);

      double top = 0;
      double left = 0;
      double bottom = 0;
      double right = 0;

      // View size is divided by the device scale so it is in the same units as the screen position
      // and box size compared below.
      double viewHeightInDevice = overlayGraphic.TargetViewHeight / overlayGraphic.DeviceScale.Y;
      double viewWidthInDevice = overlayGraphic.TargetViewWidth / overlayGraphic.DeviceScale.X;

      Vector nativeToScreenPosition = overlayGraphic.NativeToScreen(overlayGraphic.OBB.AABBExtent.TopLeft);
      left = nativeToScreenPosition.X;
      top = nativeToScreenPosition.Y;

       if (overlayGraphic.OBBEnvelopeHeight + top > viewHeightInDevice)
         bottom = viewHeightInDevice - (overlayGraphic.OBBEnvelopeHeight + top);

       if (overlayGraphic.OBBEnvelopeWidth + left > viewWidthInDevice)
         right = viewWidthInDevice - (overlayGraphic.OBBEnvelopeWidth + left);

      return new Thickness() { Top = Math.Round(top), Left = Math.Round(left), Right = Math.Round(right), Bottom = Math.Round(bottom) };
    }

    public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return null;
    }
  }
}
