/*
 * Turns a multi-binding of a combobox key/value item, an enabled flag and an optional grid flag
 * into a boolean that says whether the item is enabled. Only the one-way direction is supported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  class ComboboxDisableConverter : IMultiValueConverter
  {
    public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // value[0] is the value of the combobox and will be null on a drop-down event
      if (value == null || value.Length < 2 || value[0] == null || value[0] == BindingOperations.DisconnectedSource)
        return value;
      var vm = (KeyValuePair<string, eFeatureGuideFieldType>)value[0];
      bool isEnabled = (bool)value[1];
      // With only two bound values the grid flag is false, so an ID number item then yields false.
      bool hasGrid = value.Length == 3 ? (bool)(value[2]) : false;
      if (vm.Value == eFeatureGuideFieldType.GridReferenceField && isEnabled)
        return true;  
      if (vm.Value == eFeatureGuideFieldType.IDNumberField && hasGrid)
        return true;
      return false;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
