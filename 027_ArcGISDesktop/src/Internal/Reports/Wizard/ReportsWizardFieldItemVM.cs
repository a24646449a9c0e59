using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  /// <summary>
  /// One field placeholder of a custom report template in the wizard's field map: the template's token, element, index and
  /// category, the source fields it may take and the one chosen; a new choice is told to the controller.
  /// </summary>
  internal class ReportsWizardFieldItemVM : ViewModelBase
  {
    private readonly IReportsWizardFieldItemController _controller;
    private ReportWizardFieldViewModel _selectedField;

    public ReportsWizardFieldItemVM(IReportsWizardFieldItemController controller)
    {
      _controller = controller;
    }

    public string TemplateField { get; set; }

    public string TemplateElementName { get; set; }

    public long TemplateFieldIndex { get; set; }

    public TemplateFieldCategory TemplateFieldCategory { get; set; }

    public ObservableCollection<ReportWizardFieldViewModel> Fields { get; set; }

    public ReportWizardFieldViewModel SelectedField
    {
      get => _selectedField;
      set
      {
        if (SetProperty(ref _selectedField, value, () => SelectedField))
          _controller?.OnPropertyChanged(this);
      }
    }
  }
}
