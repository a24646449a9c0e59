/*
 * WPF converters for catalog tiles and lists. Three of them choose a title or a wrapping mode, and
 * treat an item specially only when it is a general folder whose graph item is flagged as a parent
 * project item container. Every other item gets its friendly name or no wrapping. The multi-value
 * converters return an empty string when the binding count is wrong or any value is still unset,
 * and none of the converters converts back.
 */
using ArcGIS.Desktop.Framework.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.IO;
using System.Globalization;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  internal class CatalogListViewNameConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      string result = string.Empty;

      // Needs exactly three bindings, in the order parent friendly name, friendly name, item; any
      // other count yields an empty string rather than an exception.
      if (values.Length != 3 || values.Any(v => v == DependencyProperty.UnsetValue))
        return result;

      string parentFriendlyName = values[0] as string;
      string friendlyName = values[1] as string;
      // A non-ItemBaseVM third value makes item null, and the friendly name is then used.
      ItemBaseVM item = values[2] as ItemBaseVM;

      // Given that this is the "project item" converter, limit it to projects 
      if ((item?.GraphItem?.CacheItem?.TypeID == "folder_general") &&
          (item.GraphItem?.IsParentProjectItemContainer ?? false))
      {
        result = parentFriendlyName;
      }
      else
      {
        result = friendlyName;
      }

      return result;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

  /// <summary>
  /// Subtracts the number given as the parameter from a double; for example, 200 with parameter
  /// "16" gives 184. A non-double value, or a missing, non-string or unparsable parameter, throws
  /// ArgumentException.
  /// </summary>
  internal class DifferenceConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null || !(value is double))
        throw new ArgumentException("value");

      if (parameter == null || !(parameter is string))
        throw new ArgumentException("parameter");

      // Parsed with the invariant culture, so a parameter like "1.5" does not depend on the decimal
      // separator in use.
      if (!double.TryParse(parameter as string, NumberStyles.Float, CultureInfo.InvariantCulture, out double diff))
        throw new ArgumentException("parameter");

      return (double)value - diff;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

  internal class TileTitleConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      string result = string.Empty;

      // Needs exactly four bindings, in the order parent name, parent path, friendly name, item.
      if (values.Length != 4 || values.Any(v => v == DependencyProperty.UnsetValue))
        return result;

      string parentName = values[0] as string;
      string parentPath = values[1] as string;
      string friendlyName = values[2] as string;
      ItemBaseVM item = values[3] as ItemBaseVM;

      // Given that this is the "project item" converter, limit it to projects 
      if ((item?.GraphItem?.CacheItem?.TypeID == "folder_general") &&
          (item.GraphItem?.IsParentProjectItemContainer ?? false))
      {
        // For project items, the catalog display-name setting selects the name or the path; any
        // other setting value falls back to the friendly name.
        var displayName = (CatalogItemDisplayName)Properties.Settings.Default.CatalogItemDisplayName;
        // display the parent name for projects
        if (displayName == CatalogItemDisplayName.Name)
        {
          result = parentName;
        }
        else if (displayName == CatalogItemDisplayName.Path)
        {//display the filepath
          result = parentPath;
        }
        else
        {
          result = friendlyName;
        }
      }
      else
      {
        result = friendlyName;
      }

      return result;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }

  internal class TileTitleWrappingConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      TextWrapping result = TextWrapping.NoWrap;

      // Null or unset bindings, and any value that is not an ItemBaseVM, leave the title on one
      // line.
      if (value == null || value == DependencyProperty.UnsetValue)
        return result;

      // The project check below reads ItemTypeID, not the cache item's TypeID that the title
      // converters use.
      var item = value as ItemBaseVM;

      // Given that this is the "project item" converter, limit it to projects 
      if (item != null &&
          (item.ItemTypeID == "folder_general") &&
          (item.GraphItem?.IsParentProjectItemContainer ?? false))
      {
        result = TextWrapping.Wrap;
      }

      return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
