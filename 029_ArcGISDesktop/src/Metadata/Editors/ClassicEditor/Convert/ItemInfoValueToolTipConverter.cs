/*
 * Supplies tooltip text for an Item, with the converter parameter choosing the field: "Title"
 * gives the name and "Path" the path. Items of the one TypeID checked read both from ItemInfoValue
 * instead. The value is cast straight to Item, so a non-Item value throws, and any other key gives
 * null.
 */
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Convert
{
  public class ItemInfoValueToolTipConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
    {
      string keyName = parameter as string;
      if (string.IsNullOrEmpty(keyName))
        return null;

      Item item = (Item)value;

      if (keyName.Equals("Title"))
      {
        if (item.TypeID == "elravo_place_project")
          return item.ItemInfoValue.title;
        return item.Name;
      }

      // A path that is empty or starts with "CIMPATH" gives no tooltip and falls through to null.
      if (keyName.Equals("Path") && !string.IsNullOrEmpty(item.Path) && !item.Path.StartsWith("CIMPATH"))
      {
        if (item.TypeID == "elravo_place_project")
          return item.ItemInfoValue.catalogPath;
        return item.Path;
      }

      return null;
    }

    public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
    {
      return value;
    }
    #endregion

  }
}
