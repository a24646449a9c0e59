/*
 * View model for a table column header. It exposes its field's metadata as strings ready for
 * binding: localized Yes/No, "Visible"/"Hidden" and "Auto"/"0" heights, so empty sections
 * collapse. Sort commands delegate to the table controller and field-view commands delegate to the
 * active table pane. Each command is created lazily on first access and cached. Dispose
 * disconnects the commands and drops the field and controller references.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class TablePaneColumnHeader :
    PropertyChangedBase, IDisposable
  {
    private bool _showAlias;
    private bool _isActive;
    private bool _isSelected;
    private RelayCommand _sortAscendingCmd;
    private RelayCommand _sortDescendingCmd;
    private RelayCommand _customSortCmd;
    private RelayCommand _fieldsViewCmd;

    public TablePaneColumnHeader(
      TablePaneField tableField, ITableController tableController)
    {
      TableField = tableField;
      TableController = tableController;
      // Aliases are shown by default when no controller is supplied.
      _showAlias = tableController?.ShowFieldAlias ?? true;
    }

    /// <summary>
    /// Derived from _showAlias, which is why the ShowAlias setter also raises a change for
    /// DisplayName.
    /// </summary>
    public string DisplayName =>
      TablePaneField.GetDisplayName(TableField, _showAlias);

    public string TooltipTitle =>
      TablePaneField.GetTooltipTitle(TableField);

    public string TypeDescription =>
      TablePaneField.GetTypeDescription(TableField);

    public string DefaultValue =>
      TablePaneField.GetDefaultValue(TableField);

    public string ReadOnlyYesNo =>
      YesNoString(TableField.FieldDescription.ReadOnly);

    public string NullableYesNo =>
      YesNoString(TableField.Field.IsNullable);

    public string HasIndexYesNo =>
      YesNoString(TableField.HasIndex);

    public string IsRequiredYesNo =>
      YesNoString(TableField.Field.Required);

    /// <summary>
    /// Gives an empty string when the field has no domain; DomainTextblockHeight relies on this.
    /// </summary>
    public string DomainName =>
      TableField.Field.Domain?.DomainName ?? "";

    /// <summary>
    /// Visibility and height are exposed as strings so XAML can bind to them directly; "0"
    /// collapses an expander section when the field has no relate or join.
    /// </summary>
    public string RelatesVisibility =>
      TableField.HasRelates ? "Visible" : "Hidden";

    public bool HasRelates => TableField.HasRelates;

    public string RelateExpanderHeight =>
      TableField.HasRelates ? "Auto" : "0";

    public RelatedDataItem[] RelatedDataItems =>
      TableField.RelatedDataItems.ToArray();

    public string JoinVisibility =>
      TableField.HasJoin ? "Visible" : "Hidden";

    public bool HasJoin => TableField.HasJoin;

    public string JoinExpanderHeight =>
      TableField.HasJoin ? "Auto" : "0";

    public string JoinName => TableField.JoinInfo.joinDescription;

    public string JoinTableName => TableField.JoinInfo.joinedTableName;

    public string JoinTablePrimaryKey => TableField.JoinInfo.primaryKeyName;

    public string DomainTextblockHeight
    {
      get
      {
        // "Auto" shows the domain line only when a non-empty domain name exists; otherwise its
        // height is "0".
        if (!string.IsNullOrEmpty(DomainName))
          return "Auto";

        return "0";
      }
    }

    public string TimeZone => TableField.TimeZone;

    public TablePaneField TableField { get; set; }

    public ITableController TableController { get; set; }

    public bool HasContingentValues => TableField.HasContingentValues;

    public ContextMenu ColumnContextMenu => TableController?.ColumnContextMenu;

    public ContextMenu CellContextMenu => TableController?.CellContextMenu;

    public bool ShowAlias
    {
      get { return _showAlias; }
      set
      {
        // DisplayName is notified only when SetProperty reports a real change of value.
        if (SetProperty(ref _showAlias, value))
          NotifyPropertyChanged(nameof(DisplayName));
      }
    }

    public bool IsActive
    {
      get { return _isActive; }
      set { SetProperty(ref _isActive, value); }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value); }
    }

    public bool IsHighlight => TableField.IsHighlight;

    public bool IsSubtypeField => TableField.IsSubtypeField;

    public bool IsFindMatch(VirtualItem<TableGridRow> rowItem)
    {
      // Without a controller, no row counts as a find match.
      return TableController?.IsFindMatch(rowItem, TableField) ?? false;
    }

    public ICommand SortAscendingCmd
    {
      get
      {
        // The command is created once and reused; CanUserSort serves as its can-execute check.
        return _sortAscendingCmd ?? (_sortAscendingCmd =
                 new RelayCommand(SortAscending, CanUserSort));
      }
    }

    public void SortAscending()
    {
      // Started without awaiting; the Task<bool> from SortColumn is discarded.
      EditUtil.BlindCatchNonAwait(() => SortColumn(
                                    FieldSortProperty.eAsc));
    }

    public ICommand SortDescendingCmd
    {
      get
      {
        return _sortDescendingCmd ?? (_sortDescendingCmd =
                 new RelayCommand(SortDescending, CanUserSort));
      }
    }

    public void SortDescending()
    {
      EditUtil.BlindCatchNonAwait(() => SortColumn(
                                    FieldSortProperty.eDesc));
    }

    public ICommand CustomSortCmd
    {
      get
      {
        return _customSortCmd ?? (_customSortCmd =
                 new RelayCommand(CustomSort, CanCustomSort));
      }
    }

    public void CustomSort()
    {
      // The check is repeated here because the method is public and can be called without going
      // through the command.
      if (!CanCustomSort())
        return;

      TableController.OnCustomSort();
    }

    public bool CanCustomSort()
    {
      return TableController != null;
    }

    public ICommand FieldsViewCmd =>
      _fieldsViewCmd ??
      (_fieldsViewCmd = new RelayCommand(FieldsView, CanFieldsView));

    public void FieldsView()
    {
      if (!CanFieldsView())
        return;

      // Uses the static active table control rather than this header's own controller.
      TablePaneViewModel.ActiveTableControl.FieldsView();
    }

    public bool CanFieldsView()
    {
      var tableVm = TablePaneViewModel.ActiveTableControl;
      if (tableVm == null)
        return false;

      return tableVm.CanFieldsView();
    }

    private bool CanUserSort()
    {
      // Sorting needs a controller, a field, and a field that allows user sorting.
      return TableController != null && TableField != null &&
             TableField.CanUserSort;
    }

    public Task<bool> SortColumn(FieldSortProperty sortProperty)
    {
      // Returns an already-completed false task instead of calling the controller.
      if (!CanUserSort())
        return Task.FromResult(false);
      return TableController.SortTableField(TableField, sortProperty);
    }

    public void Dispose()
    {
      // Fields are set to null after disconnecting, so reading a command property later builds a
      // new command.
      _sortAscendingCmd?.Disconnect();
      _sortAscendingCmd = null;
      _sortDescendingCmd?.Disconnect();
      _sortDescendingCmd = null;
      _customSortCmd?.Disconnect();
      _customSortCmd = null;
      _fieldsViewCmd?.Disconnect();
      _fieldsViewCmd = null;
      TableField = null;
      TableController = null;
    }

    private string YesNoString(bool flag)
    {
      return flag ? Resources.Yes : Resources.No;
    }
  }
}
