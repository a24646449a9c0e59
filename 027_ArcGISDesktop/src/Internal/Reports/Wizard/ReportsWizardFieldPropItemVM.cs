using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  /// <summary>
  /// One grouping or sorting row of the report wizard and of the report's group and sort page: the
  /// fields it may take and the one chosen; a new choice is told to the controller.
  /// </summary>
  internal class ReportsWizardFieldPropItemVM : ViewModelBase
  {
    private readonly IReportsWizardFieldPropItemController _controller;
    private ReportWizardFieldViewModel _selectedField;

    public ReportsWizardFieldPropItemVM(IReportsWizardFieldPropItemController controller)
    {
      _controller = controller;
    }

    public ObservableCollection<ReportWizardFieldViewModel> Fields { get; set; }

    /// <summary>The order (and case sensitivity) the chosen field sorts by.</summary>
    public FieldSortInfo SortInfo { get; set; }

    public ReportWizardFieldViewModel SelectedField
    {
      get => _selectedField;
      set
      {
        if (SetProperty(ref _selectedField, value, () => SelectedField))
          _controller?.OnFieldSelectionChanged(this);
      }
    }
  }
}
