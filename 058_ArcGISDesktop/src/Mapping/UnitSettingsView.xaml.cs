/*
 * Contains the unit settings view's code-behind and four helper types. Three string lists fill
 * themselves with linear, angular or area unit names from GeodesyUtilities and then sort them. A
 * converter turns a DataGrid row into a 1-based row number.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Interaction logic for UnitSettingsView.xaml
  /// </summary>
  internal partial class UnitSettingsView : UserControl
  {
    public UnitSettingsView()
    {
      InitializeComponent();
    }
  }

  internal class LinearUnitPENamesList : List<string>
  {
    public LinearUnitPENamesList()
    {
      Init();
    }

    /// <summary>
    /// Because this is async void and isn't awaited, the constructor returns before the names
    /// arrive. The list starts empty and is filled and sorted later.
    /// </summary>
    public async void Init()
    {
      var names = await GeodesyUtilities.QueryLinearUnitNamesAsync();
      foreach (var name in names)
        Add(name);

      Sort();
    }
  }

  internal class AngularUnitPENamesList : List<string>
  {
    public AngularUnitPENamesList()
    {
      Init();
    }

    public async void Init()
    {
      var names = await GeodesyUtilities.QueryAngularUnitNamesAsync();
      foreach (var name in names)
        Add(name);

      Sort();
    }
  }

  internal class AreaUnitPENamesList : List<string>
  {
    public AreaUnitPENamesList()
    {
      Init();
    }

    public async void Init()
    {
      var names = await GeodesyUtilities.QueryAreaUnitNamesAsync();
      foreach (var name in names)
        Add(name);

      Sort();
    }
  }

  internal sealed class DGRowIndexConverter : System.Windows.Data.IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A row index of 0 becomes 1. A value that isn't a DataGridRow becomes -2 + 1 = -1.
      return ((value as DataGridRow)?.GetIndex() ?? -2) + 1;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
