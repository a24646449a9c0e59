/*
 * Returns true only for a TreeViewItem whose owning items control is the TreeView itself, that is,
 * a top-level node. A nested item belongs to its parent TreeViewItem and gives false, as does any
 * value that is not a TreeViewItem. Conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Convert
{
  public class IsRootNodeConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var tvi = value as TreeViewItem;
      return tvi != null && ItemsControl.ItemsControlFromItemContainer(tvi) is TreeView;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
