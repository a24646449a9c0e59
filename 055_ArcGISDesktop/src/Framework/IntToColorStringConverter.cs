/*
 * Maps an integer to a WPF color name: negative gives LightGray, zero White, positive a chosen
 * color; ConvertBack reverses this.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Framework {
  [ValueConversion(typeof(string), typeof(System.Windows.Media.Color))]
  class IntToColorStringConverter : IValueConverter {
    public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) {
      var reqVal = (int)value;
      if (reqVal < 0)
        return "LightGray";
      if (reqVal == 0)
        return "White";
      // Positive values use ConverterParameter when supplied, otherwise OrangeRed.
      return parameter ?? "OrangeRed";
    }

    public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) {
      if ((string)value == "OrangeRed")
        return 1;
      if ((string)value == "White")
        return 0;
      // LightGray, and any other name, including a custom parameter color, returns -1.
      return -1;
    }
  }
}
