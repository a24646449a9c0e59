using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  /// <summary>
  /// The grouping or the sorting list of the report's group and sort page: the fields it may take
  /// and its rows, each a field with its sort order. A change of the rows is told as a change of
  /// FieldPropItems.
  /// </summary>
  internal class ReportsWizardFieldSortControlVM : ViewModelBase, IReportsWizardFieldPropItemController
  {
    private List<ReportWizardFieldViewModel> _sortableFields = new List<ReportWizardFieldViewModel>();
    private FieldSortInfo _defaultSortInfo = FieldSortInfo.Asc;

    public ObservableCollection<ReportsWizardFieldPropItemVM> FieldPropItems { get; } = new ObservableCollection<ReportsWizardFieldPropItemVM>();

    public List<ReportWizardFieldViewModel> SortableFields => _sortableFields;

    public bool IsGrouping { get; private set; }

    /// <summary>A row without a field, or a field chosen in two rows.</summary>
    public bool HasError => FieldPropItems.GroupBy(i => i.SelectedField?.FieldName).Any(g => g.Key == null || g.Count() > 1);

    /// <summary>
    /// Takes the fields the list may use; with addFirstField the list starts with a row of the first
    /// of them. New rows sort by defaultSortInfo (ascending when none is given).
    /// </summary>
    public void Initialize(IEnumerable<ReportWizardFieldViewModel> fields, bool addFirstField, FieldSortInfo defaultSortInfo, bool isGrouping)
    {
      IsGrouping = isGrouping;
      _defaultSortInfo = defaultSortInfo == FieldSortInfo.None ? FieldSortInfo.Asc : defaultSortInfo;
      UpdateSortableFields(fields);
      FieldPropItems.Clear();
      if (addFirstField && _sortableFields.Count > 0)
        AddRow(_sortableFields[0], _defaultSortInfo);
      NotifyPropertyChanged(nameof(FieldPropItems));
    }

    public void UpdateSortableFields(IEnumerable<ReportWizardFieldViewModel> fields)
    {
      _sortableFields = new List<ReportWizardFieldViewModel>(fields ?? Enumerable.Empty<ReportWizardFieldViewModel>());
      NotifyPropertyChanged(nameof(SortableFields));
    }

    /// <summary>Rebuilds the rows from (field name, FieldSortInfo) pairs, in their order.</summary>
    public void LoadSortState(List<Tuple<string, object>> state)
    {
      FieldPropItems.Clear();
      foreach (var item in state ?? new List<Tuple<string, object>>())
      {
        var field = _sortableFields.FirstOrDefault(f => f.FieldName == item.Item1) ?? new ReportWizardFieldViewModel { FieldName = item.Item1 };
        AddRow(field, item.Item2 is FieldSortInfo info ? info : _defaultSortInfo);
      }
      NotifyPropertyChanged(nameof(FieldPropItems));
    }

    /// <summary>The rows that have a field, as (field name, FieldSortInfo) pairs in their order.</summary>
    public List<Tuple<string, object>> GetPropertySet()
    {
      return FieldPropItems.Where(i => i.SelectedField != null && i.SelectedField.FieldName != LocalResources.ReportRes.WizardReportAddItem)
                           .Select(i => Tuple.Create(i.SelectedField.FieldName, (object)i.SortInfo)).ToList();
    }

    /// <summary>Adds a row for the first field that no row has yet; its field is then picked in the row.</summary>
    public void OpenAddSortFieldDialog()
    {
      var used = FieldPropItems.Select(i => i.SelectedField?.FieldName).ToList();
      var field = _sortableFields.FirstOrDefault(f => !used.Contains(f.FieldName));
      if (field == null)
        return;
      AddRow(field, _defaultSortInfo);
      NotifyPropertyChanged(nameof(FieldPropItems));
    }

    public void Clear(object parameter)
    {
      FieldPropItems.Clear();
      NotifyPropertyChanged(nameof(FieldPropItems));
    }

    public void OnFieldSelectionChanged(ReportsWizardFieldPropItemVM sortItem) => NotifyPropertyChanged(nameof(FieldPropItems));

    public void OnPropertyChanged(ReportsWizardFieldPropItemVM sortItem) => NotifyPropertyChanged(nameof(FieldPropItems));

    private void AddRow(ReportWizardFieldViewModel field, FieldSortInfo sortInfo)
    {
      var row = new ReportsWizardFieldPropItemVM(this) { Fields = new ObservableCollection<ReportWizardFieldViewModel>(_sortableFields), SortInfo = sortInfo };
      row.SelectedField = field;
      FieldPropItems.Add(row);
    }
  }
}
