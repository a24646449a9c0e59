using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The attribute table controls that the catalog's item details show. The table control's
  /// controller, which reads a table's rows and drives the grid, is in no file: no item is supported,
  /// so the details' table tab says that the table can't be shown, and a control made is the table
  /// pane's grid without rows, on which no command can act.
  /// </summary>
  internal class TableControlAccess : IInternalTableControlAccess
  {
    public FrameworkElement CreateTableControl() => new TableControlCore();

    public Task UpdateTableControlAsync(FrameworkElement tableControl, Item item) => Task.CompletedTask;

    public Task UpdateTableControlAsync(FrameworkElement tableControl, string mapMemberURI) => Task.CompletedTask;

    public bool IsTableItemSupported(Item item) => false;

    public IInternalTableControlContent Create(Item item) => throw new NotSupportedException();

    public IInternalTableControlContent GetTableControlContent(FrameworkElement tableControl) => null;

    public Task SetQueryFilterAsync(FrameworkElement tableControl, string whereClause, Envelope extent, double scale, bool forceRefresh) => Task.CompletedTask;

    public Task<IReadOnlyList<long>> GetAllObjectIdsAsync(FrameworkElement tableControl) => Task.FromResult<IReadOnlyList<long>>(Array.Empty<long>());

    public void Refresh(FrameworkElement tableControl) { }

    public Task UninitializeTableControlAsync(FrameworkElement tableControl) => Task.CompletedTask;

    public bool CanDeleteSelectedRows(FrameworkElement tableControl) => false;
    public void DeleteSelectedRows(FrameworkElement tableControl) { }

    public bool CanClearSelection(FrameworkElement tableControl) => false;
    public void ClearSelection(FrameworkElement tableControl) { }

    public bool CanSwitchSelection(FrameworkElement tableControl) => false;
    public void SwitchSelection(FrameworkElement tableControl) { }

    public bool CanSelectByAttributes(FrameworkElement tableControl) => false;
    public void SelectByAttributes(FrameworkElement tableControl) { }

    public bool CanFindAndReplace(FrameworkElement tableControl) => false;
    public void FindAndReplace(FrameworkElement tableControl) { }

    public void Find(FrameworkElement tableControl) { }
    public bool GetIsFindActive(FrameworkElement tableControl) => false;

    public bool CanZoomToSelected(FrameworkElement tableControl) => false;
    public void ZoomToSelected(FrameworkElement tableControl) { }

    public void OnHWheel(FrameworkElement tableControl, short delta) { }
  }
}
