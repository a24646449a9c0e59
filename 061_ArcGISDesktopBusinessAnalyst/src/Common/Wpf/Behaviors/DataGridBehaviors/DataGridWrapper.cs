using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.DataGridBehaviors
{
  /// <summary>
  /// This class is a wrapper for a datagrid control. This helps when using the SelectedItems behavior
  /// so that the listbox and view-model can be updated accordingly. This has to be done on the control
  /// instead of the ViewModel because ViewModels (which are most likely projected structures of a table
  /// or query) should have no knowledge of their view. Thus, they do not know about the underlying control.
  /// </summary>
  internal class DataGridWrapper : IControlWrapper
  {
    #region fields

    private DataGrid _dataGrid;

    #endregion fields

    /// <summary>
    /// Create a new instance of a DataGridWrapper control
    /// </summary>
    /// <param name="dataGrid">The control this instance will wrap</param>
    public DataGridWrapper(DataGrid dataGrid)
    {
      // Construction needs a grid; every member below reads it without a null check.
      if (dataGrid == null)
        throw new ArgumentException("dataGrid");
      _dataGrid = dataGrid;
    }

    #region IControlWrapper implementation
    /// <summary>
    /// The Items list in the datagrid
    /// </summary>
    public IList Items
    {
      // Items and SelectedItems are the grid's live collections, so changes made through them
      // change the grid itself.
      get { return _dataGrid.Items; }
    }

    /// <summary>
    /// The SelectedItems list in the datagrid
    /// </summary>
    public IList SelectedItems
    {
      get { return _dataGrid.SelectedItems; }
    }

    /// <summary>
    /// Access to the actual datagrid
    /// </summary>
    public System.Windows.Controls.Primitives.Selector Selector
    {
      get { return _dataGrid; }
    }

    /// <summary>
    /// Converts the view-model value (DataRow) to the control value (DataRowView)
    /// </summary>
    /// <param name="vmValue">The DataRow view-model value</param>
    /// <returns>The DataRowView matching the row we were passed</returns>
    public object ConvertVMToControl(object vmValue)
    {
      // First throws InvalidOperationException when no row view wraps the given DataRow, and the
      // cast throws if the grid holds anything but DataRowView items, so the grid must be bound to
      // a DataView.
      return _dataGrid.Items.Cast<DataRowView>().First(x => x.Row == vmValue);
    }

    /// <summary>
    /// Gets all selected items
    /// </summary>
    /// <returns>List of all selected items (DataRow)</returns>
    public System.Collections.Generic.IEnumerable<object> GetSelectedVMItems()
    {
      // NOTE:  Need to pass back DataRow items and not DataRowView items so we can follow best practices and have access to the underlying DataRow.
      return SelectedItems.OfType<DataRowView>().Select(x => x.Row);
    }
    #endregion IControlWrapper implementation 
  }
}
