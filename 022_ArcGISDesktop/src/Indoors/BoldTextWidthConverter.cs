/*
 * Measures a string as it would render in semi-bold with the given TextBlock's font family, style,
 * stretch and size, and returns a padded width or height for layout.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.Indoors
{
  class BoldTextWidthConverter : IMultiValueConverter
  {
    Size MeasureString(string candidate, TextBlock control, CultureInfo culture)
    {
      var formattedText = new FormattedText(
          candidate,
          culture,
          FlowDirection.LeftToRight,
          new Typeface(
              control.FontFamily,
              control.FontStyle,
              FontWeights.SemiBold,
              control.FontStretch
          ),
          control.FontSize,
          Brushes.Black, 1);

      return new Size(formattedText.Width, formattedText.Height);
    }

    public object Convert(object[] values, Type targetType,
      object parameter, CultureInfo culture)
    {
      // A multi-binding supplies the TextBlock first and the text second; non-string text is
      // measured as empty.
      var text = values[1] as string ?? string.Empty;
      var textBlock = values[0] as TextBlock;
      var sz = MeasureString(text, textBlock, culture);
      // Any parameter other than "Width" yields height: text measuring 50 by 16 gives 58.0 for
      // "Width" and 22.0 otherwise. A null parameter throws.
      if (parameter.ToString() == "Width")
        return sz.Width + 8.0;
      else
        return sz.Height + 6.0;
    }

    public object[] ConvertBack(object value, Type[] targetTypes,
      object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

}
