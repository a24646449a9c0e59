/*
 * Saves and restores the widths of a DataGrid's columns, keyed by the string id passed to both
 * methods.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  public interface IDataGridPreserveColumnWidth
  {
    void SaveColumnWidth(String id, ObservableCollection<DataGridColumn> columns);
    void RestoreColumnWidth(String id, ObservableCollection<DataGridColumn> columns);
  }


}
