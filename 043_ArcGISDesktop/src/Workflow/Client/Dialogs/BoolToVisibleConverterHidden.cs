/*
 * Converts a bool to Visible or Hidden for WPF bindings, optionally inverted by the converter
 * parameter, and maps Visible back to true. As a markup extension, every XAML use of it receives
 * one shared instance.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Workflow.Client.Dialogs;

[ValueConversion(typeof(bool), typeof(Visibility))]
internal class BoolToVisibleConverterHidden : System.Windows.Markup.MarkupExtension, IValueConverter
{
  private static BoolToVisibleConverterHidden _instance;

  public BoolToVisibleConverterHidden() { }

  public override object ProvideValue(IServiceProvider serviceProvider)
  {
    if (_instance == null)
    {
      _instance = new BoolToVisibleConverterHidden();
    }

    return _instance;
  }
  public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
  {
    if (targetType != typeof(Visibility))
      throw new InvalidOperationException("The target must be of type Visibility");

    // A boxed bool parameter is used as it is; any other non-null parameter goes through
    // Convert.ToBoolean, so "True" inverts and null does not. Example: value true with parameter
    // "True" gives Hidden.
    bool? reverse = (parameter is bool?) ? parameter as bool? : (parameter != null) && System.Convert.ToBoolean(parameter);
    bool val = System.Convert.ToBoolean(value);

    if (reverse == true) val = !val;

    return val ? Visibility.Visible : Visibility.Hidden;
  }

  public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
  {
    if (targetType != typeof(bool))
      throw new InvalidOperationException("The target must be of type bool");

    // Visibility.Visible has the underlying value 0, so only Visible gives true.
    return System.Convert.ToInt32(value) == 0;
  }

}
