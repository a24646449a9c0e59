/*
 * Shortens a string for display by keeping an equal number of characters from its start and end
 * around a "..." when the text, measured in the bound TextBlock's font, would not fit the
 * available width. It takes three bound values: the text, the TextBlock whose padding, font and
 * DPI drive the measurement, and a width. Any unset or null value, or a count other than three,
 * yields an empty string, and ConvertBack throws.
 */
using System;
using System.Linq;

namespace ArcGIS.Desktop.Core
{
  internal class CenterEllipseTextConverter : System.Windows.Data.IMultiValueConverter
  {
    #region IMultiValueConverter Members

    public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (values.Any(v => v == System.Windows.DependencyProperty.UnsetValue))
      {
        return string.Empty;
      }
      if (values.Any(v => v == null))
      {
        return string.Empty;
      }
      if (values.Count() != 3)
      {
        return string.Empty;
      }
      string textToFormat = values[0] as string;
      System.Windows.Controls.TextBlock originalTextControl = values[1] as System.Windows.Controls.TextBlock;
      // values[2] must be a boxed double, or this cast throws.
      double width = (double)values[2];
      // Only the content area inside the padding counts, so a width below 1 (for example before
      // layout has run) returns the text unchanged.
      width = width - originalTextControl.Padding.Left - originalTextControl.Padding.Right;
      if (width < 1)
        return textToFormat;
      System.Windows.DpiScale dpiInfo = System.Windows.Media.VisualTreeHelper.GetDpi(originalTextControl);
      System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(
        originalTextControl.FontFamily,
        originalTextControl.FontStyle,
        originalTextControl.FontWeight,
        originalTextControl.FontStretch);
      System.Windows.Media.FormattedText fTempFullLengthText
        = new System.Windows.Media.FormattedText(textToFormat,
        System.Globalization.CultureInfo.CurrentCulture,
        originalTextControl.FlowDirection,
        typeface,
        originalTextControl.FontSize,
        originalTextControl.Foreground,
        dpiInfo.PixelsPerDip
        );
      // A zero measured width returns the text as is and also keeps the ratio below from dividing
      // by zero.
      if (fTempFullLengthText.Width == 0)
        return textToFormat;

      string ellipse = "...";
      // Four device-independent units are reserved for the ellipsis and its spacing when testing
      // whether the full text fits.
      double ellipseWiseWithSpaces = 4;

      if ((fTempFullLengthText.Width + ellipseWiseWithSpaces) < width)
        return textToFormat;
      //Calc roughly estimated width of one character - that will be the size we need. 
      int charToRemove = System.Math.Max(0, ((int)((width / fTempFullLengthText.Width) * textToFormat.Length))-3);
      charToRemove = charToRemove/2;//We will need it to use and both sides
      // Fewer than 4 characters per side returns the whole string, so very narrow widths show
      // untruncated text rather than little more than "...".
      if (charToRemove < 4)
        return textToFormat;
      return textToFormat.Substring(0, charToRemove) + ellipse + textToFormat.Substring(textToFormat.Length - charToRemove);
    }

    public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
    #endregion
  }
}
