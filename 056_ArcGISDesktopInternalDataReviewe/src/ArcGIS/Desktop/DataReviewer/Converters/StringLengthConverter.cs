using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.DataReviewer.Converters
{
  /// <summary>
  /// Class to determine the length of a input string
  /// </summary>
  class StringLengthConverter : IValueConverter
  {
    /// <summary>
    /// The compare operation to perform
    /// </summary>
    public StringLengthCompare Compare { get; set; }
    /// <summary>
    /// Called when the conversion needs to happen in the convert operation
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A non-string value, including null, skips every comparison and yields 0.
      var theString = value as string;
      if (theString != null)
      {
        // Convert.ToInt32 yields 0 for a null parameter and throws if the parameter is text that
        // does not parse as a number.
        Int32 otherValue = System.Convert.ToInt32(parameter);
        // NONE returns the length as an int; every other mode returns a bool, so the binding
        // target must accept both types.
        switch (Compare)
        {
          case StringLengthCompare.NONE:
            return theString.Length;
          case StringLengthCompare.EQ:
            return theString.Length == otherValue;
          case StringLengthCompare.NE:
            return theString.Length != otherValue;
          case StringLengthCompare.GT:
            return theString.Length > otherValue;
          case StringLengthCompare.GE:
            return theString.Length >= otherValue;
          case StringLengthCompare.LT:
            return theString.Length < otherValue;
          case StringLengthCompare.LE:
            return theString.Length <= otherValue;
        }
      }
      // Reached for non-string input and for any Compare value the switch does not list.
      return 0;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
