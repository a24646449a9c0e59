/*
 * A shared WPF converter that ignores the bound value. It treats the converter parameter as a
 * resource name and resolves it to an icon for the current theme through ResourceIconHelper;
 * converting back is not supported.
 */
using System;
using System.Text;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal sealed class ImageConverter : System.Windows.Data.IValueConverter
  {
    /// <summary>
    /// The static constructor creates this once, so XAML can reference a single shared converter.
    /// </summary>
    public static ImageConverter Instance { get; private set; }

    static ImageConverter()
    {
      Instance = new ImageConverter();
    }

    private static object Convert(string name)
    {
      return ResourceIconHelper.GetResourceIconAppropriateTheme(name);
    }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return ImageConverter.Convert(parameter as string);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
