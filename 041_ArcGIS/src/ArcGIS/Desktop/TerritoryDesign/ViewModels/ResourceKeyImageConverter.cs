/*
 * Turns bound values into entries of the application's resource dictionary. One converter uses the
 * bound value itself as the resource key; the other two pick one of two keys given in the
 * converter parameter, the first for true and the second for false, and return the entry as an
 * image or as a string. All three are one-way and return null when the key is blank or the entry
 * is of another type.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
  [ValueConversion(typeof(string), typeof(ImageSource))]
  public sealed class ResourceKeyToImageConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      // A null value gives a null key, which the whitespace check below turns into a null result.
      string resourceKey = value != null ? value.ToString() : null;

      ResourceDictionary resDict = Application.Current.Resources;
      if (!String.IsNullOrWhiteSpace(resourceKey))
      {
        return resDict[resourceKey] as ImageSource;
      }
      return null;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      throw new NotSupportedException();
    }
  }

  /// <summary>
  /// Gets an image source based on a boolean value and the parameter.
  /// </summary>
  /// <remarks>
  /// The parameter string is a ':' delimited value of true and false to get the image source
  /// based on the condition.
  /// </remarks>
  [ValueConversion(typeof(bool), typeof(ImageSource))]
  public sealed class BooleanToImageConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      // The parameter must be present and non-empty, or an exception is thrown before the value is
      // looked at.
      string resourceKeys = parameter != null ? parameter.ToString() : null;
      if (String.IsNullOrEmpty(resourceKeys))
      {
        throw new ArgumentNullException("The parameters is required");
      }


      var arr = resourceKeys.Split(':');
      // Split must yield exactly two parts: "A:B" works, while "A" or "A:B:C" throws.
      if (arr.Length != 2)
      {
        throw new ArgumentNullException("The parameter requires true and false ResourceKey values delimited by ':' char.");
      }

      // A value that is not a bool counts as false, so it selects the second key.
      bool val = false;
      if (value is bool)
      {
        val = System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
      }

      // With parameter "A:B", true picks A and false picks B; an empty part, as in "A:", returns
      // null for false.
      string resourceKey = val ? arr[0] : arr[1];

      ResourceDictionary resDict = Application.Current.Resources;
      if (!String.IsNullOrWhiteSpace(resourceKey))
      {
        return resDict[resourceKey] as ImageSource;
      }
      return null;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      throw new NotSupportedException();
    }
  }

  /// <summary>
  /// Gets a string value based on a boolean value and the parameter.
  /// </summary>
  /// <remarks>
  /// The parameter string is a ':' delimited value of the ResourceKeys for true and false.
  /// </remarks>
  [ValueConversion(typeof(bool), typeof(string))]
  public sealed class BooleanToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      string resourceKeys = parameter != null ? parameter.ToString() : null;
      if (String.IsNullOrEmpty(resourceKeys))
      {
        throw new ArgumentNullException("The parameters is required");
      }


      var arr = resourceKeys.Split(':');
      if (arr.Length != 2)
      {
        throw new ArgumentNullException("The parameter requires true and false ResourceKey values delimited by ':' char.");
      }


      // As in the image converter, a non-bool value selects the false key.
      bool val = false;
      if (value is bool)
      {
        val = System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
      }

      string resourceKey = val ? arr[0] : arr[1];

      ResourceDictionary resDict = Application.Current.Resources;
      if (!String.IsNullOrWhiteSpace(resourceKey))
      {
        // A missing key or an entry that is not a string yields null.
        return resDict[resourceKey] as string;
      }
      return null;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      throw new NotSupportedException();
    }
  }


}
