using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// Provides a mechanism to set Visibility.Hidden when parameter is null. Optionally specify parameter as True to use
  /// the reverse and so return Visibility.Hidden when the data value is not null.
  /// </summary>
  internal class NullToVisibleHiddenConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Bound only to Visibility targets. Any other target type fails at once instead of returning
      // a wrong type.
      if (targetType != typeof(Visibility))
        throw new InvalidOperationException("The target must be of type Visibility");

      //Check for bool parameter and default to false
      bool? reverse = false;
      try
      {
        // A bool parameter is used as is. A string such as "True" goes through ToBoolean. If
        // ToBoolean throws on a parameter it cannot parse, reverse keeps its default of false.
        reverse = parameter is bool? ? parameter as bool? : ((parameter != null) && System.Convert.ToBoolean(parameter));
      }
      catch (System.Exception) { }

      // Only null counts as missing. An empty string or zero still shows the element.
      bool hide = (value == null);

      //If reverse then invert the result
      if (reverse == true)
        hide = !hide;

      // Hidden keeps the element's layout space, unlike Collapsed.
      return hide ? Visibility.Hidden : Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Only Boolean sources are supported for the way back.
      if (targetType != typeof(Boolean))
        throw new InvalidOperationException("The target must be of type Boolean");

      //Check for bool parameter and default to false
      bool? reverse = false;
      try
      {
        reverse = parameter is bool? ? parameter as bool? : ((parameter != null) && System.Convert.ToBoolean(parameter));
      }
      catch (System.Exception) { }

      // The cast throws if the value is not a Visibility.
      bool isVisible = ((Visibility)value == Visibility.Visible);

      //If reverse then invert the result
      if (reverse == true)
        isVisible = !isVisible;

      return isVisible;
    }
  }

  /// <summary>
  /// Provides a mechanism to set Visibility.Collapsed when parameter is null. Optionally specify parameter as True to use
  /// the reverse and so return Visibility.Collapsed when the data value is not null.
  /// </summary>
  internal class NullToVisibleCollapsedConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType != typeof(Visibility))
        throw new InvalidOperationException("The target must be of type Visibility");

      //Check for bool parameter and default to false
      bool? reverse = false;
      try
      {
        reverse = parameter is bool? ? parameter as bool? : ((parameter != null) && System.Convert.ToBoolean(parameter));
      }
      catch (System.Exception) { }

      bool hide = (value == null);

      //If reverse then invert the result
      if (reverse == true)
        hide = !hide;

      return hide ? Visibility.Collapsed : Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType != typeof(Boolean))
        throw new InvalidOperationException("The target must be of type Boolean");

      //Check for bool parameter and default to false
      bool? reverse = false;
      try
      {
        reverse = parameter is bool? ? parameter as bool? : ((parameter != null) && System.Convert.ToBoolean(parameter));
      }
      catch (System.Exception) { }

      bool isVisible = ((Visibility)value == Visibility.Visible);

      //If reverse then invert the result
      if (reverse == true)
        isVisible = !isVisible;

      return isVisible;
    }
  }

  /// <summary>
  /// Converts false values into Visibility.Hidden.
  /// </summary>
  internal class BoolToVisibleHiddenConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType != typeof(Visibility))
        throw new InvalidOperationException("The target must be of type Visibility");

      //Check for bool parameter and default to false
      bool? reverse = false;
      try
      {
        reverse = parameter is bool? ? parameter as bool? : ((parameter != null) && System.Convert.ToBoolean(parameter));
      }
      catch (System.Exception) { }

      // A null value converts to false and so hides the element. A value that ToBoolean cannot
      // convert throws to the binding.
      bool ret = System.Convert.ToBoolean(value);

      //If reverse then invert the result
      if (reverse == true)
        ret = !ret;

      // With reverse set, true hides and false shows.
      return ret ? Visibility.Visible : Visibility.Hidden;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType != typeof(Boolean))
        throw new InvalidOperationException("The target must be of type Boolean");

      //Check for bool parameter and default to false
      bool? reverse = false;
      try
      {
        reverse = parameter is bool? ? parameter as bool? : ((parameter != null) && System.Convert.ToBoolean(parameter));
      }
      catch (System.Exception) { }

      bool isVisible = ((Visibility)value == Visibility.Visible);

      //If reverse then invert the result
      if (reverse == true)
        isVisible = !isVisible;

      return isVisible;
    }
  }

  /// <summary>
  /// Converts false values into Visibility.Collapsed.
  /// </summary>
  internal class BoolToVisibleCollapsedConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType != typeof(Visibility))
        throw new InvalidOperationException("The target must be of type Visibility");

      //Check for bool parameter and default to false
      bool? reverse = false;
      try
      {
        reverse = parameter is bool? ? parameter as bool? : ((parameter != null) && System.Convert.ToBoolean(parameter));
      }
      catch (System.Exception) { }

      bool ret = System.Convert.ToBoolean(value);

      //If reverse then invert the result
      if (reverse == true)
        ret = !ret;

      // Collapsed frees the element's layout space, unlike Hidden.
      return ret ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType != typeof(Boolean))
        throw new InvalidOperationException("The target must be of type Boolean");

      //Check for bool parameter and default to false
      bool? reverse = false;
      try
      {
        reverse = parameter is bool? ? parameter as bool? : ((parameter != null) && System.Convert.ToBoolean(parameter));
      }
      catch (System.Exception) { }

      bool isVisible = ((Visibility)value == Visibility.Visible);

      //If reverse then invert the result
      if (reverse == true)
        isVisible = !isVisible;

      return isVisible;
    }
  }

  /// <summary>
  /// The bound value is ignored, and the image is chosen solely by the name given as
  /// ConverterParameter.
  /// </summary>
  internal sealed class ImageConverter : IValueConverter
  {
    static ImageConverter()
    {
      // A single shared instance that XAML can reference statically.
      Instance = new ImageConverter();
    }

    public static ImageConverter Instance { get; private set; }

    private static Object Convert(String name)
    {
      return Framework.Utilities.BitmapUtil.GetImageSource(name);
    }

    #region IValueConverter Members

    public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      // A parameter that is not a string is passed on as null.
      return Convert(parameter as String);
    }

    public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }

  /// <summary>  
  /// This converter is used to shorten the connection string for an enterprise geodatabase to just
  /// the database name.
  /// </summary>  
  internal class ShortConnectionStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A null value yields null, so the bound text is cleared.
      if (value == null)
      {
        return null;
      }
      else
      {
        // A non-string value throws an InvalidCastException here.
        string connectionstring = (string)value;
        if (connectionstring.Contains("DBCLIENT="))
        {
          // The string must be a list of KEY=VALUE pairs separated by ';'. A token without '=' (a
          // trailing ';' gives an empty one) throws on pair[1], and a repeated key throws in
          // ToDictionary. Keys are matched case-sensitively.
          var matches = connectionstring.Split(';').Select(tokenString => tokenString.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]);
          string dbName;
          // DATABASE wins over INSTANCE when both are present. With neither, the display text
          // stays the full connection string.
          if (matches.TryGetValue("DATABASE", out dbName))
          {
            connectionstring = dbName;
          }
          else
          {
            string instanceFullPath;

            if (matches.TryGetValue("INSTANCE", out instanceFullPath))
            {

              // Only the part after the last '/' of the instance is kept. For example,
              // INSTANCE=srv:host/inst becomes "inst".
              if (instanceFullPath.Contains("/"))
                connectionstring = instanceFullPath.Substring(instanceFullPath.LastIndexOf("/") + 1);
              else
                connectionstring = instanceFullPath;
            }
          }
          string version;
          // The version is appended to whichever name was chosen. For example,
          // DATABASE=charts;VERSION=v1 shows "charts (v1)".
          if (matches.TryGetValue("VERSION", out version))
          {
            connectionstring += " (" + version + ")";
          }
        }
        else
        {
          // A string without DBCLIENT= is treated as a file path and cut to its last segment. For
          // example, C:\data\a.sde becomes "a.sde". If there is no '\', LastIndexOf gives -1 and
          // the whole string is kept.
          connectionstring = connectionstring.Substring(connectionstring.LastIndexOf('\\') + 1);
        }
        return connectionstring;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }

  /// <summary>
  /// Yields true when the row's data item is the item of the current cell, so a row can style
  /// itself as the current one.
  /// </summary>
  internal sealed class GridRowEqualityConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      try
      {
        // values[0] is the row's data item and values[1] must be a DataGridCellInfo. Too few
        // values or a wrong type ends in the catch and gives false.
        object dataItem = values[0];

        DataGridCellInfo dataGridCellInfo = (DataGridCellInfo)values[1];

        // This is reference equality. An equal but distinct object does not match.
        if (dataItem == dataGridCellInfo.Item)
        {
          return true;
        }
      }
      catch (Exception)
      {
      }

      return false;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
