/*
 * Declares the callbacks through which wizard field items report property and selection changes to
 * their controller, and names the report wizard's three modes.
 */
namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  internal interface IReportsWizardFieldItemController
  {
    void OnPropertyChanged(ReportsWizardFieldItemVM item);
  }

  internal interface IReportsWizardFieldPropItemController
  {
    void OnFieldSelectionChanged(ReportsWizardFieldPropItemVM sortItem);

    void OnPropertyChanged(ReportsWizardFieldPropItemVM sortItem);
  }

  internal enum ReportWizardMode
  {
    NewReport = 0,
    RelatedReport = 1,
    NewSubreport = 2,
  }
}
